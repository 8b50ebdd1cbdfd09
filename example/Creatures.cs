using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The creatures in the game's scene: the zombies, the clown, the final witch and her dogs, the
// villagers and riders on their waypoints, the animals and the smaller monsters; and their part of
// the scripted run, where the player walks up to them. Missing art is a blank placeholder.
public static class Creatures
{
	public static GameObject[] Zombies;
	public static GameObject Scarecrow, Rain, Cart, Ghoul, Robot, Crow, Witch, Villager, Vudu, Tractor, Rider;
	public static GameObject Boar, Hound, Bat, Bubble, Teddy, Chemist, Baseback, Soundgroup;
	public static Transform Dog, Explosion;

	static Transform PlayerT { get { return GameScene.Player.transform; } }
	static Collider PlayerCollider { get { return GameScene.Player.GetComponent<Collider>(); } }

	public static void Build()
	{
		inside.Clear();
		// The player's health lies outside the scripts: the host logs the damage that reaches him.
		EngineHost.Watch("ApplyDamage");
		Baseback = new GameObject("baseback");
		Baseback.tag = "baseback";
		Baseback.transform.position = Ground(450, 450);
		Soundgroup = new GameObject("Soundgroup", typeof(AudioSource));

		var boom = EngineHost.MakePrefab(new GameObject("explosion"));
		var explosion = boom.AddComponent<Explosion>();
		explosion.Force = 10;
		explosion.Radius = 5;
		explosion.Sounds = new[] { new AudioClip("explosion", 2) };
		Explosion = boom.transform;

		// The zombie group: the first one faces the player 28 units ahead, the others wander.
		Zombies = new[] { Zombie("zombie1", 500, 528, 180), Zombie("zombie2", 470, 510, 270), Zombie("zombie3", 530, 515, 90),
			Zombie("zombie4", 520, 470, 135), Zombie("zombie5", 480, 480, 225) };
		Scarecrow = Body("scarecrow", 505, 492, 0, null);
		Scarecrow.AddComponent<figure1>().targettag = "zombie";
		Scarecrow.SetActive(true);
		Rain = new GameObject("rain");
		Rain.transform.position = PlayerT.position + new Vector3(0, 30, 0);
		Rain.AddComponent<FollowXZ>().FollowTarget = GameScene.Player;
		Cart = Body("cart", 510, 520, 90, null);
		Cart.transform.position += new Vector3(0, 0.3f, 0);
		Cart.AddComponent<aligntoslopeterrain>();
		Cart.SetActive(true);

		// Station east: the walking machine, and the ghoul that sees with its eyes.
		Ghoul = Body("ghoul", 618, 560, 180, null);
		Agent(Ghoul);
		Ghoul.AddComponent<Animator>();
		var follow = Ghoul.AddComponent<FollowPlay>();
		follow.headeyes = Child(Ghoul, "eyes", 1.6f);
		follow.mask = 1;
		Ghoul.SetActive(true);
		Robot = Body("robot", 612, 500, 90, null, 1);
		Agent(Robot);
		Robot.AddComponent<Animator>();
		Bones(Robot);
		var meca = Robot.AddComponent<animmecafolow>();
		meca.onlyplayer = true;
		meca.soundshoot = new AudioClip("robot shot", 1);
		Robot.SetActive(true);

		// Station north-east: the chemist that attacks in place and the teddy bear.
		// The bubble behind the player floats a unit above the ground: each push sets it drifting at 1 unit/s.
		Bubble = Body("bubble", 497, 503, 0, null, 1.5f);
		Bubble.transform.position += Vector3.up;
		var rb = Bubble.AddComponent<Rigidbody>();
		rb.mass = 200;
		rb.useGravity = false;
		Bubble.AddComponent<bulle>().hands = Child(Bubble, "hands", 1).gameObject;
		Bubble.transform.Find("hands").gameObject.SetActive(false);
		Bubble.SetActive(true);
		Chemist = Body("chemist", 620.5f, 621, 180, null, 1.5f);
		Agent(Chemist);
		Clips(Chemist, "idle", "attack");
		var at = Chemist.AddComponent<attacktrigger>();
		at.animbase = "idle";
		at.animon = "attack";
		Chemist.SetActive(true);
		Teddy = Body("teddy", 641, 620, 0, null, 2);
		Agent(Teddy);
		var bear = Teddy.AddComponent<Beartransform>();
		bear.initialbear = Child(Teddy, "first bear", 0).gameObject;
		bear.finalbear = Child(Teddy, "final bear", 0).gameObject;
		bear.finalbear.SetActive(false);
		bear.effect1 = Placeholder("bear smoke");
		bear.effect1pos = Child(Teddy, "smoke spot", 1);
		Teddy.SetActive(true);

		// The witch that walks, and the crow that follows the player everywhere.
		Witch = Body("witch", 380, 600, 0, null, 1.5f);
		Agent(Witch);
		Clips(Witch, "walking", "talk", "attack");
		var w = Witch.AddComponent<witch>();
		w.onlyplayer = true;
		w.prefabimpact = Placeholder("witch impact");
		w.prefabimpact2 = Placeholder("witch impact2");
		w.prefabimpact3 = Placeholder("witch impact3");
		w.damagesound = new AudioClip("witch scream", 1);
		Witch.SetActive(true);
		Crow = Body("crow", 300, 300, 0, null, 1);
		Agent(Crow);
		var bird = Crow.AddComponent<AIenemyfullnoanimator>();
		bird.mrend = Child(Crow, "crow body", 0).gameObject;
		Clips(bird.mrend, "attack");
		Crow.SetActive(true);

		// The villager far away, who runs to the player; the riders on their waypoints.
		Villager = Body("villager", 900, 900, 0, null, 1.5f);
		Agent(Villager);
		var anim = Clips(Villager, "walk", "idle", "run");
		anim.AddClip(new AnimationClip("attack", 2), "attack");
		var v = Villager.AddComponent<villager>();
		v.onlyplayer = true;
		v.animbase = "walk";
		v.animattack = "attack";
		v.animblend = "run";
		v.gorepos = Child(Villager, "gore spot", 1);
		v.gorepos2 = Child(Villager, "gore spot2", 1.5f);
		v.goreeffect = Placeholder("gore");
		v.goreeffect2 = Placeholder("gore2");
		v.crossfield = Child(Villager, "cross field", 0).gameObject;
		v.crossfield.SetActive(false);
		v.timefield = 5;
		Villager.GetComponent<AudioSource>().clip = new AudioClip("villager song", 3);
		Villager.SetActive(true);
		Vudu = Patrol("vudu", "vuduway", 700, 380, "walk1", "salute", "die");
		Vudu.AddComponent<villagervudu>().waypointtag = "vuduway";
		Vudu.GetComponent<villagervudu>().attackplayer = true;
		Vudu.SetActive(true);
		Tractor = Patrol("tractor", "tractorway", 700, 600, "run", "run fast");
		Tractor.AddComponent<tractor>().waypointtag = "tractorway";
		Tractor.SetActive(true);
		Rider = Patrol("rider", "riderway", 760, 500, "run", "jump_only");
		Rider.AddComponent<cavalier>().waypointtag = "riderway";
		Rider.SetActive(true);

		// The animals: a boar, a hound in horror mode, and a bat on its air route.
		Boar = Animal("boar", 680, 660, false);
		Hound = Animal("hound", 660, 700, true);
		Bat = Body("bat", 450, 350, 90, null, 1.5f);
		Bat.transform.position += new Vector3(0, 15, 0);
		var body = Bat.AddComponent<Rigidbody>();
		body.useGravity = false;
		var fly = Bat.AddComponent<animalflying>();
		fly.waytag = "batway";
		fly.haveattack = true;
		fly.deathoncol = true;
		fly.animaction = "bite";
		fly.animalinside = Child(Bat, "bat body", 0).gameObject;
		Clips(fly.animalinside, "fly", "bite", "death");
		string[] route = { "bat1", "bat2", "bat3", "bat4" };
		for (int i = 0; i < 4; i++)
			Mark(route[i], "batway", 450 + 100 * (i == 1 || i == 2 ? 1 : 0), 350 + 100 * (i >= 2 ? 1 : 0), 15, 3);
		Mark("flyingattack2", "Untagged", 550, 400, 15, 3);
		Bat.SetActive(true);

		// The dog that the final witch sends out.
		var dog = EngineHost.MakePrefab(new GameObject("dog"));
		dog.AddComponent<UnityEngine.NavMeshAgent>();
		dog.AddComponent<Rigidbody>().isKinematic = true;
		var bite = dog.AddComponent<SphereCollider>();
		bite.isTrigger = true;
		bite.radius = 1;
		Clips(dog, "run_fast").AddClip(new AnimationClip("jump", 1), "jump");
		dog.AddComponent<AlignTerrain>();
		Bones(dog);
		dog.AddComponent<DogAI>().explode = Explosion;
		Dog = dog.transform;

		// The final witch, the witch boss: asleep until the story wakes her.
		var boss = GameScene.WitchBoss;
		boss.transform.position = Ground(400, 450);
		Agent(boss);
		Clips(boss, "idle");
		boss.AddComponent<Rigidbody>().isKinematic = true;
		boss.AddComponent<SphereCollider>().radius = 1;
		Bones(boss);
		var last = boss.AddComponent<witchlast>();
		last.prefabimpact = Child(boss, "smoke", 1).gameObject;
		last.prefabimpact.SetActive(false);
		last.prefabdog = Dog;
		last.damagesound = new AudioClip("witch death cry", 2);

		// The clown, the psychopath: asleep until the story wakes him.
		var clown = GameScene.Psychopath;
		Agent(clown);
		clown.GetComponent<NavMeshAgent>().updateRotation = false;
		clown.AddComponent<Animator>();
		var reach = clown.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 1.5f;
		var c = clown.AddComponent<ClownAIfinal>();
		c.target = PlayerT;
		c.rb = GameScene.Player.GetComponent<Rigidbody>();
		c.soundshoot = new AudioClip("clown laugh", 1);
	}

	static Vector3 Ground(float x, float z) { return new Vector3(x, GameScene.Height(x, z), z); }

	// An inactive object on the ground, facing its bearing in degrees, with a trigger sphere when
	// reach is given: the caller adds its parts and wakes it.
	static GameObject Body(string name, float x, float z, float facing, Transform parent, float reach = 0)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		g.transform.parent = parent;
		g.transform.position = Ground(x, z);
		g.transform.rotation = Quaternion.Euler(0, facing, 0);
		if (reach > 0)
		{
			var c = g.AddComponent<SphereCollider>();
			c.isTrigger = true;
			c.radius = reach;
		}
		return g;
	}

	static void Agent(GameObject g)
	{
		g.AddComponent<UnityEngine.NavMeshAgent>();
		g.AddComponent<AudioSource>();
	}

	static Transform Child(GameObject g, string name, float height)
	{
		var c = new GameObject(name);
		c.transform.parent = g.transform;
		c.transform.localPosition = new Vector3(0, height, 0);
		return c.transform;
	}

	// A kinematic root body and one limb, for the ragdoll.
	static void Bones(GameObject g)
	{
		if (!g.GetComponent<Rigidbody>()) g.AddComponent<Rigidbody>().isKinematic = true;
		Child(g, "limb", 1).gameObject.AddComponent<Rigidbody>().isKinematic = true;
	}

	static Animation Clips(GameObject g, params string[] names)
	{
		var a = g.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip(n, 1, WrapMode.Loop), n);
		return a;
	}

	static Transform Placeholder(string name)
	{
		return EngineHost.MakePrefab(new GameObject(name)).transform;
	}

	static GameObject Mark(string name, string tag, float x, float z, float height, float radius)
	{
		var m = new GameObject(name);
		m.tag = tag;
		m.transform.position = Ground(x, z) + new Vector3(0, height, 0);
		m.AddComponent<SphereCollider>().radius = radius;
		return m;
	}

	static GameObject Zombie(string name, float x, float z, float facing)
	{
		var g = Body(name, x, z, facing, GameScene.ZombieGroup.transform, 1.5f);
		g.tag = "zombie";
		Agent(g);
		// Root motion: the script turns the body itself (OnAnimatorMove).
		g.GetComponent<NavMeshAgent>().updateRotation = false;
		g.AddComponent<Animator>();
		Bones(g);
		var ai = g.AddComponent<AIenemyfull>();
		ai.soundshoot = new AudioClip("zombie bite", 1);
		ai.soundszomb = new[] { new AudioClip("groan1", 2), new AudioClip("groan2", 2), new AudioClip("groan3", 2) };
		ai.explodeeffect = Explosion;
		ai.explodpos = Child(g, "explodpos", 1);
		g.SetActive(true);
		return g;
	}

	// A rider's body and its four waypoints in a square of 30 units, named in order.
	static GameObject Patrol(string name, string tag, float x, float z, params string[] clips)
	{
		var g = Body(name, x, z, 0, null, 1.5f);
		Agent(g);
		Clips(g, clips);
		for (int i = 0; i < 4; i++)
			Mark(name + " point" + (i + 1), tag, x + 30 * (i == 1 || i == 2 ? 1 : 0), z + 30 * (i >= 2 ? 1 : 0), 0, 1);
		return g;
	}

	static GameObject Animal(string name, float x, float z, bool horror)
	{
		var g = Body(name, x, z, 0, GameScene.AnimalBoss.transform, 1.5f);
		g.tag = "animal";
		Agent(g);
		Clips(g, "idle", "walk", "run", "bite", "death");
		var a = g.AddComponent<flyinganimals>();
		a.animbase = "idle";
		a.animaction = "bite";
		a.walkspeed = 2;
		a.runspeed = 6;
		a.mrend = Child(g, name + " skin", 0).gameObject;
		a.mrend.AddComponent<MeshRenderer>();
		a.horrormat = new Material { name = "horror skin" };
		a.soundhorror = new AudioClip(name + " howl", 2);
		a.prefabexplo = Explosion;
		a.modehorror = horror;
		g.SetActive(true);
		return g;
	}

	// Trigger spheres and the colliders they overlap, as the engine's physics tracks them.
	static readonly Dictionary<Collider, List<Collider>> inside = new Dictionary<Collider, List<Collider>>();

	// Runs frames for the given seconds; after each frame, every trigger sphere is told of the
	// colliders that began or ceased to overlap it (OnTriggerEnter, OnTriggerExit).
	public static void Run(float seconds)
	{
		int frames = (int)Math.Round(seconds / 0.02f);
		for (int i = 0; i < frames; i++) Frame();
	}

	static void Frame()
	{
		EngineHost.Step();
		foreach (SphereCollider t in EngineHost.Live<SphereCollider>().Where(t => t.isTrigger))
		{
			List<Collider> was;
			if (!inside.TryGetValue(t, out was)) was = new List<Collider>();
			var now = t.enabled ? Physics.OverlapSphere(t.transform.position, t.radius).Where(c => c.gameObject != t.gameObject).ToList() : new List<Collider>();
			inside[t] = now;
			foreach (Collider c in now.Except(was)) t.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
			foreach (Collider c in was.Except(now).Where(c => c)) t.gameObject.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The player walks to (x, z) in the given seconds, facing the way, or toward face if given.
	public static void Walk(float x, float z, float seconds, GameObject face = null)
	{
		Vector3 to = Ground(x, z);
		Go(() => to, seconds, face);
	}

	// The player walks up to a creature, wherever it goes, in the given seconds.
	public static void Meet(GameObject g, float seconds)
	{
		Go(() => g.transform.position, seconds, g);
	}

	static void Go(Func<Vector3> to, float seconds, GameObject face)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / 0.02f));
		for (int i = frames; i > 0; i--)
		{
			Vector3 p = Vector3.Lerp(PlayerT.position, to(), 1f / i);
			Vector3 look = (face ? face.transform.position : to()) - p;
			PlayerT.position = Ground(p.x, p.z);
			look.y = 0;
			if (look != Vector3.zero) PlayerT.rotation = Quaternion.LookRotation(look);
			Frame();
		}
	}

	public static void Play()
	{
		Soundgroup.GetComponent<AudioSource>().Play();
		Bat.SendMessage("OnBecameInvisible");
		Debug.Log("-- the player stands among the zombies; a bubble drifts at him");
		Run(13);
		Debug.Log("-- the player runs east to the walking machine");
		Walk(618, 500, 3, Robot);
		Run(5);
		Debug.Log("-- the player shoots the machine");
		Robot.SendMessage("BeforeShoot");
		Robot.SendMessage("ApplyDamage");
		Run(2);
		Debug.Log("-- the player steps in front of the ghoul");
		Vector3 sight = Ghoul.transform.position + Ghoul.transform.forward * 12;
		Walk(sight.x, sight.z, 0.4f, Ghoul);
		Run(3);
		Debug.Log("-- the player walks north to the chemist and the teddy bear");
		Walk(620, 620, 3);
		Run(2);
		Walk(640, 620, 1, Teddy);
		Run(1);
		Debug.Log("-- the boar flees the player, then the horror takes it; the player shoots it");
		// An animal explodes 50 s after it comes: a new boar comes where the first one was.
		if (!Boar) Boar = Animal("boar", 680, 660, false);
		Meet(Boar, 2);
		Run(1);
		Boar.SendMessage("Horror", 0);
		Run(1);
		Boar.SendMessage("ApplyDamage");
		Run(3);
		Debug.Log("-- the player meets the riders");
		Meet(Tractor, 3);
		Run(3);
		Meet(Rider, 3);
		Run(3);
		Debug.Log("-- the player watches the bat on its air route");
		Walk(560, 420, 4);
		Bat.SendMessage("OnBecameVisible");
		Run(8);
		Bat.SendMessage("OnCollisionEnter", new Collision(PlayerCollider));
		Run(2);
		Debug.Log("-- the player meets the witch, then steps back in her sight");
		Meet(Witch, 4);
		Witch.SendMessage("OnBecameVisible");
		Run(3);
		Walk(PlayerT.position.x, PlayerT.position.z - 3.5f, 0.2f, Witch);
		Run(3);
		Debug.Log("-- the psychopath wakes");
		GameScene.Psychopath.SetActive(true);
		Run(15);
		Debug.Log("-- the witch boss wakes and sends out her dogs");
		GameScene.WitchBoss.SetActive(true);
		Run(22);
		Debug.Log("-- the player shoots a dog");
		var dog = EngineHost.Live<DogAI>().First().gameObject;
		dog.SendMessage("BeforeShoot");
		dog.SendMessage("ApplyDamage");
		Run(3);
		Debug.Log("-- the player raises the cross at the villager");
		Meet(Villager, 1);
		Villager.SendMessage("CrossEffect");
		Run(3);
	}
}
