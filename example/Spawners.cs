/*
 * Builds a scene around the game's scripts and then drives it from code. Build makes prefabs
 * through EngineHost.MakePrefab, adds the game's components with their fields filled in, and hangs
 * managers, bosses and props on objects that GameScene already holds. Play reads the static fields
 * and the components that Build left behind, so Build must run first. Play registers watches in
 * two static collections and steps the host in frames of 0.05 s through Run. After every frame,
 * Observe logs each watch whose text has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The spawners, sounds and effects in the game's scene: the managers that schedule events around
// the player (under Managers), the spawners of the bosses that the story wakes, the effect prefabs
// they spawn and the props that animate themselves. Art and sounds are blank placeholders.
public static class Spawners
{
	// The music (paused and resumed by the bosses) and the player of one-shot sounds.
	public static AudioSource Music;
	/// <summary>
	/// Effects has no clip of its own. It is handed as audioplayer to fadetext and as audioplayer2
	/// to bearmanager and floristmanager, while those two bosses get Music as audioplayer.
	/// </summary>
	public static AudioSource Effects;
	public static Light Torch;
	public static GameObject River, FogBand, Windmill, Gravestone, FogCloud;

	public static void Build()
	{
		Music = Child(GameScene.Managers, "audioplayer").AddComponent<AudioSource>();
		Music.clip = new AudioClip("night music", 600);
		Effects = Child(GameScene.Managers, "audioplayer2").AddComponent<AudioSource>();

		// What the effects spawn.
		GameObject rock = Prefab("rock", typeof(Rigidbody));
		var push = rock.AddComponent<forceforward>();
		push.lb = 20;
		push.timeto = 0.5f;
		// Effects refer to one another only through prefab fields: rock sits in eruption's
		// createThis, scorch is lightning's prefabreplace, burst is the animal's prefabexplo and
		// dust is the bear's effecttoend. Each of these names is one that Play counts with (Clone)
		// appended.
		GameObject eruption = Prefab("eruption");
		eruption.AddComponent<PrefabNBE>().createThis = new[] { rock };
		GameObject strike = Prefab("strike", typeof(ParticleEmitter));
		Blast(strike, 8, "crack");
		strike.AddComponent<ParticleScale>().particleScale = 2;
		GameObject burst = Prefab("animal burst");
		Blast(burst, 5, "splat");
		GameObject dust = Prefab("bear dust");
		Child(dust, "blood").AddComponent<bloodeffect>().prefabeffects = new[] { Prefab("blood pool").transform, Prefab("blood splash").transform };
		GameObject smoke = Prefab("vanish smoke", typeof(Rigidbody), typeof(ParticleEmitter));
		smoke.GetComponent<Rigidbody>().useGravity = false;
		var wind = smoke.AddComponent<Wind>();
		wind.speed = new Vector3(0, 1, 0);
		wind.speedRedirect = new Vector3(1, 0, 1);
		smoke.AddComponent<ParticleScale>().particleScale = 0.5f;
		GameObject scorch = Prefab("scorch");
		scorch.AddComponent<toground>();
		GameObject embers = Child(scorch, "embers", typeof(Animation));
		embers.GetComponent<Animation>().AddClip(new AnimationClip("retract", 1), "retract");
		embers.AddComponent<retract>().destroytime = 5;
		GameObject lightning = Prefab("lightning");
		var replace = lightning.AddComponent<destroyThisTimedandreplace>();
		replace.destroyTime = 1;
		replace.prefabreplace = scorch.transform;

		GameObject animal = Prefab("animal", typeof(UnityEngine.NavMeshAgent), typeof(Animation), typeof(AudioSource), typeof(MeshRenderer), typeof(SphereCollider));
		animal.tag = "animal";
		Clips(animal, "idle", 2, WrapMode.Loop, "walk", 1, WrapMode.Loop, "run", 1, WrapMode.Loop, "attack", 1, WrapMode.Once, "death", 1, WrapMode.Once);
		var beast = animal.AddComponent<flyinganimals>();
		beast.animbase = "idle";
		beast.animaction = "attack";
		beast.moveradius = 20;
		beast.walkspeed = 2;
		beast.runspeed = 6;
		beast.mrend = animal;
		beast.horrormat = new Material { name = "horror" };
		beast.lowdist = 1;
		beast.cicletoreturnplayer = 3;
		beast.damage = 10;
		beast.prefabexplo = burst.transform;
		beast.soundhorror = new AudioClip("horror shriek", 2);

		GameObject bear = Prefab("bear", typeof(Animation), typeof(AudioSource), typeof(UnityEngine.NavMeshAgent), typeof(SphereCollider));
		// Made a trigger here. Play later sends OnTriggerEnter to the spawned bear by hand, with
		// the player's collider as the argument.
		bear.GetComponent<SphereCollider>().isTrigger = true;
		Clips(bear, "4LegsTo2Legs", 1, WrapMode.Once, "2LegsRoar", 3, WrapMode.Once, "2LegsClawsAttackL", 1.2f, WrapMode.Once,
			"2LegsClawsAttackR", 1.2f, WrapMode.Once, "2LegsTo4Legs", 1, WrapMode.Once);
		var ambush = bear.AddComponent<bearanim>();
		ambush.Musics = new AudioClip("bear roar", 3);
		ambush.effecttoend = dust.transform;

		// The managers.
		var ammo = Child(GameScene.Managers, "ammomanager").AddComponent<ammomanager>();
		ammo.prefabeffects = new[] { Prefab("ammo").transform, Prefab("medkit").transform };
		ammo.yypos = 1;
		var effects = Child(GameScene.Managers, "testeffects").AddComponent<testeffects>();
		effects.prefabeffects = new[] { strike.transform };
		effects.thundmanager = GameScene.SkyBoss;
		effects.timeto = 20;
		// Play finds this child by the name GroundMonster to send Declench, so the name passed to
		// Child has to stay.
		Child(GameScene.Managers, "GroundMonster").AddComponent<GroundMonster>().prefabeffects = new[] { eruption.transform };
		var ambiance = Child(GameScene.Managers, "ambiancesound").AddComponent<ambiancesound>();
		ambiance.prefabeffects = Prefab("sound spot", typeof(AudioSource)).transform;
		ambiance.Musics = new[] { new AudioClip("wind howl", 20), new AudioClip("far bells", 15) };
		var whispers = Child(GameScene.Managers, "fadetext").AddComponent<fadetext>();
		whispers.audioplayer = Effects.gameObject;
		whispers.Sounds = new[] { new AudioClip("whisper", 2), new AudioClip("steps", 3) };

		// The bosses' spawners.
		var bears = GameScene.BearBoss.AddComponent<bearmanager>();
		// Play waits until BearBoss has any child and treats child 0 as the bear, so BearBoss must
		// carry no other children before one is spawned.
		bears.prefabbear = bear.transform;
		bears.audioplayer = Music.gameObject;
		bears.audioplayer2 = Effects.gameObject;
		bears.presounds = new[] { new AudioClip("bear growl", 4) };
		var witches = GameScene.FloristManager.AddComponent<floristmanager>();
		witches.prefabwitch = Prefab("witch").transform;
		witches.prefdispear = smoke.transform;
		witches.audioplayer = Music.gameObject;
		witches.audioplayer2 = Effects.gameObject;
		witches.Musics = new[] { new AudioClip("witch song", 20) };
		// Plants in Play looks for clones named thorns(Clone) or roots(Clone), which come only
		// from these two prefab names.
		GameScene.PlantBoss.AddComponent<florist>().prefabeffects = new[] { Prefab("thorns").transform, Prefab("roots").transform };
		GameScene.AnimalBoss.AddComponent<animalsappearmanager>().prefabeffects = new[] { animal.transform };
		GameScene.SkyBoss.AddComponent<Sky>();
		GameScene.SkyBoss.AddComponent<AudioSource>();
		var sky = GameScene.SkyBoss.AddComponent<thundereffect>();
		sky.sounds = new[] { new AudioClip("thunder", 4), new AudioClip("rumble", 6) };
		sky.weapcam = GameScene.WeaponCamera;
		sky.target = GameScene.Player.transform;
		sky.eclair = lightning.transform;

		// The props.
		Torch = Child(GameScene.MainCamera, "torch").AddComponent<Light>();
		Torch.gameObject.AddComponent<torcheproblems>();
		River = Prop("river", 520, 540, typeof(MeshRenderer), typeof(UVScroller_water));
		FogBand = Prop("fog band", 480, 530, typeof(MeshRenderer), typeof(AnimationUV2));
		Windmill = Prop("windmill", 450, 520, typeof(Animation));
		Clips(Windmill, "turn", 4, WrapMode.Loop, "creak", 1, WrapMode.Once);
		var respeed = Windmill.AddComponent<animationrespeed>();
		respeed.speed = 0.5f;
		respeed.randomsense = true;
		Gravestone = Prop("gravestone", 505, 510);
		// The gravestone starts 3 m above the ground and tilted by 10, 30, 0 degrees before
		// toground is added. Play later logs its height and whether its rotation equals identity.
		Gravestone.transform.position += Vector3.up * 3;
		Gravestone.transform.rotation = Quaternion.Euler(10, 30, 0);
		Gravestone.AddComponent<toground>();
		// The cloud starts at x 930 and 20 m up, with gravity off. Play's fog cloud watch compares
		// only whether x is below 100, so it logs the position just when that answer flips.
		FogCloud = Prop("fog cloud", 930, 500, typeof(Rigidbody));
		FogCloud.transform.position += Vector3.up * 20;
		FogCloud.GetComponent<Rigidbody>().useGravity = false;
		FogCloud.AddComponent<Wind>().speed = new Vector3(1, 0, 0);
		FogCloud.AddComponent<autoreplace>();
	}

	// The scripted run of this part: the bosses woken, and the messages that the story and the
	// player's actions send, with the state of the silent jobs logged as it changes.
	public static void Play()
	{
		var sky = GameScene.SkyBoss.GetComponent<Sky>();
		var walker = GameScene.Player.GetComponent<FPSRigidBodyWalker>();
		watched.Clear();
		seen.Clear();
		Watch("torch light", () => F(Torch.intensity));
		Watch("player walker speeds", () => F(walker.walkSpeed) + " / " + F(walker.runSpeed));
		Watch("sky time of day, ambient", () => F(sky.Cycle.TimeOfDay) + ", " + F(RenderSettings.ambientIntensity));
		Watch("sun", () => sky.Sun.LightIntensity.ToString("0.0"));
		Watch("moon", () => sky.Moon.LightIntensity.ToString("0.00"));
		Watch("windmill turn speed", () => F(Windmill.GetComponent<Animation>()["turn"].speed));
		// The second function is only the logged text. The compared value is the true or false of
		// x < 100, so a move from 930 to 929 logs nothing.
		Watch("fog cloud", () => (FogCloud.transform.position.x < 100).ToString(), () => "at x " + F(FogCloud.transform.position.x)
			+ ", " + F(FogCloud.transform.position.y - GameScene.Height(FogCloud.transform.position.x, FogCloud.transform.position.z)) + " above the ground");
		// Instantiate names clones with (Clone) appended, so these names count the live copies of
		// each prefab made in Build.
		foreach (string name in new[] { "ammo", "medkit", "animal", "animal burst", "bear", "bear dust", "blood pool", "blood splash", "witch",
			"vanish smoke", "strike", "eruption", "rock", "lightning", "scorch", "sound spot" })
			Count(name + "(Clone)");

		// The strikes of testeffects ask for thunder, which puts the sky's storms off: they start
		// after the first storm.
		var strikes = GameScene.Managers.GetComponentsInChildren<testeffects>()[0];
		strikes.enabled = false;
		Music.Play();
		// Activation comes before the messages. SendMessage reaches nothing on an object that is
		// not active in the hierarchy, and with the default option it then logs a missing-receiver
		// error.
		GameScene.BearBoss.SetActive(true);
		GameScene.FloristManager.SetActive(true);
		GameScene.BearBoss.SendMessage("Firstappear");
		Run(5);
		// Height(505, 510) is the ground under the spot where Prop placed the gravestone, so this
		// is its height after 5 s, starting from 3 above.
		Note("gravestone: " + F(Gravestone.transform.position.y - GameScene.Height(505, 510)) + " above the ground, upright " + (Gravestone.transform.rotation == Quaternion.identity));
		// Both materials start with a zero offset, so any other value here was set during the
		// first 5 s by UVScroller_water or AnimationUV2.
		Note("river offset " + River.GetComponent<Renderer>().material.mainTextureOffset + ", fog band offset " + FogBand.GetComponent<Renderer>().material.mainTextureOffset);
		Note("the last plant by the standing player: " + Plants());
		GameScene.SkyBoss.SendMessage("NightMode");
		GameScene.SkyBoss.SendMessage("LightChange");
		Run(11);
		GameScene.SkyBoss.SendMessage("DayMode");
		GameScene.SkyBoss.SendMessage("LightChange");
		strikes.enabled = true;
		// The player walks north for 4 s: the plants come up ahead of him.
		var body = GameScene.Player.GetComponent<Rigidbody>();
		for (int i = 0; i < 80; i++)
		{
			// Only x and z are set each frame, keeping the vertical velocity. 80 frames of 0.05 s
			// at 4 m/s make 4 s, about 16 m north if nothing else changes the velocity between
			// frames.
			body.velocity = new Vector3(0, body.velocity.y, 4);
			Run(0.05f);
		}
		Note("the last plant by the walking player: " + Plants());
		GameScene.SkyBoss.GetComponent<thundereffect>().Eclair(20, 3);
		Run(2);
		GameScene.Managers.transform.Find("GroundMonster").SendMessage("Declench");
		// The bear comes and the player is inside its reach.
		while (GameScene.BearBoss.transform.childCount == 0) Run(0.05f);
		// The message goes straight to child 0 of BearBoss with the player's Collider as its
		// argument. The loop above waits frame by frame until that child exists.
		GameScene.BearBoss.transform.GetChild(0).SendMessage("OnTriggerEnter", GameScene.Player.GetComponent<Collider>());
		Run(5);
		// A saved game at level 3 is restored, then two books are found: the animals turn at 5.
		foreach (GameObject boss in new[] { GameScene.AnimalBoss, GameScene.BearBoss, GameScene.FloristManager })
			boss.SendMessage("Restorelevel", 3);
		// Restorelevel went to three bosses, with PlantBoss left out, while each round here sends
		// LevelUp to all four bosses. The managers use DontRequireReceiver, so one without LevelUp
		// passes silently, but a boss without it logs an error.
		for (int i = 0; i < 2; i++)
		{
			foreach (GameObject boss in new[] { GameScene.AnimalBoss, GameScene.BearBoss, GameScene.FloristManager, GameScene.PlantBoss })
				boss.SendMessage("LevelUp", 0);
			foreach (Transform manager in GameScene.Managers.transform) manager.SendMessage("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		}
		Run(5);
		GameScene.FloristManager.SendMessage("Firstappear");
		Run(62);
	}

	// What is logged when it changes: a label, the value compared, and the text logged (the value when null).
	static readonly List<Tuple<string, Func<string>, Func<string>>> watched = new List<Tuple<string, Func<string>, Func<string>>>();
	static readonly Dictionary<string, string> seen = new Dictionary<string, string>();

	static void Watch(string label, Func<string> value, Func<string> text = null)
	{
		watched.Add(Tuple.Create(label, value, text ?? value));
	}

	// The number of clones of a prefab in the scene, with where the last one is from the player.
	static void Count(string name)
	{
		// Each call rescans every live Transform for an exact name match, so the count follows
		// clones as they are created and destroyed, frame by frame.
		Func<List<Transform>> all = () => EngineHost.Live<Transform>().Where(t => t.name == name).ToList();
		Watch(name, () => all().Count.ToString(), () =>
		{
			List<Transform> now = all();
			if (now.Count == 0) return "none";
			Vector3 p = now.Last().position;
			// For example "3 (the last 12.5 ahead -2 right, 0.4 above the ground)". Which clone
			// counts as last follows the order of EngineHost.Live.
			return now.Count + " (the last " + Ahead(p) + ", " + F(p.y - GameScene.Height(p.x, p.z)) + " above the ground)";
		});
	}

	static void Observe()
	{
		foreach (var w in watched)
		{
			string v = w.Item2();
			// A label not seen yet leaves before null, so a first non-null value always gets
			// stored. After that, a value is stored and logged only when its text differs.
			bool first = !seen.TryGetValue(w.Item1, out string before);
			if (before == v) continue;
			seen[w.Item1] = v;
			// A first value of "0" is stored but not logged, so each prefab count stays silent
			// until its first clone appears. For example, ammo(Clone) going from 0 to 1 logs its
			// count and where the clone is.
			if (first && v == "0") continue;
			Note(w.Item1 + ": " + w.Item3());
		}
	}

	static void Run(float seconds)
	{
		// The frame count is seconds / 0.05, rounded. Run(5) steps 100 frames, Run(0.05f) steps
		// one, and anything under 0.025 s steps none.
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.05f); i++)
		{
			EngineHost.Step(0.05f);
			Observe();
		}
	}

	static string Plants()
	{
		// At least one thorns or roots clone must be alive, since Last with a predicate throws
		// when nothing matches. The distance below leaves out height.
		Vector3 at = EngineHost.Live<Transform>().Last(t => t.name == "thorns(Clone)" || t.name == "roots(Clone)").position;
		Vector3 d = at - GameScene.Player.transform.position;
		return Ahead(at) + ", " + F(new Vector3(d.x, 0, d.z).magnitude) + " m away";
	}

	// Where a point is from the player: metres ahead and to the right.
	static string Ahead(Vector3 at)
	{
		// Undoing the player's rotation turns the world offset into the player's own frame, where
		// z is forward and x is right. Facing east, a point 5 m east gives "5 ahead 0 right".
		Vector3 l = Quaternion.Inverse(GameScene.Player.transform.rotation) * (at - GameScene.Player.transform.position);
		return F(l.z) + " ahead " + F(l.x) + " right";
	}

	static void Note(string line) { Debug.Log("spawners: " + line); }
	/// <summary>
	/// At most two decimals, with a dot whatever the system culture: 3.14159 gives 3.14, 2 gives 2
	/// and 0.5 gives 0.5.
	/// </summary>
	static string F(float v) { return v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject g = EngineHost.MakePrefab(new GameObject(name));
		foreach (Type c in components) g.AddComponent(c);
		return g;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var g = new GameObject(name);
		// Setting parent keeps the world position, so localPosition is zeroed afterwards to put
		// the child at its parent's origin.
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		foreach (Type c in components) g.AddComponent(c);
		return g;
	}

	static GameObject Prop(string name, float x, float z, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.position = new Vector3(x, GameScene.Height(x, z), z);
		return g;
	}

	static void Blast(GameObject g, int radius, string sound)
	{
		var e = g.AddComponent<Explosion>();
		e.Force = 20;
		e.Radius = radius;
		e.Sounds = new[] { new AudioClip(sound, 1) };
	}

	// Clips given as name, length, wrap mode, ...
	static void Clips(GameObject g, params object[] clips)
	{
		// Arguments come in threes. A length written as an integer, such as 2, arrives boxed as
		// int, which Convert.ToSingle accepts where a float cast would throw. A list whose length
		// is not a multiple of three reads past its end and throws.
		for (int i = 0; i < clips.Length; i += 3)
			g.GetComponent<Animation>().AddClip(new AnimationClip((string)clips[i], Convert.ToSingle(clips[i + 1]), (WrapMode)clips[i + 2]), (string)clips[i]);
	}
}
