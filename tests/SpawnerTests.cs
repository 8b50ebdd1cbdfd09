/*
 * Builds the game scene, advances EngineHost in fixed time steps and checks where each spawner,
 * sound and effect puts its objects, when they come and go, and what messages they send. Every
 * test starts with its own `Scene()` rebuild. A `Probe` on the player or on a test body records
 * every message it receives, in order. `From`, `Ground`, `Clones` and `Heard` turn positions,
 * clone names and EngineHost log lines into numbers the asserts can check. Timings are checked by
 * running just short of a deadline and then just past it, so a timer that fires early or late
 * fails.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Records the messages the spawners send to what it is on.
public class Probe : MonoBehaviour
{
	/// <summary>
	/// Messages are kept in arrival order, and several tests compare the whole list, so an extra or
	/// repeated message fails them.
	/// </summary>
	public readonly List<string> Got = new List<string>();
	/// <summary>
	/// The "damage " prefix is seven characters long, which is the offset `Damages` cuts at.
	/// </summary>
	void ApplyDamage(int amount) { Got.Add("damage " + amount); }
	void Horror() { Got.Add("Horror"); }
	void Run() { Got.Add("Run"); }
	void Explode() { Got.Add("Explode"); }
	void RestoreCam() { Got.Add("RestoreCam"); }
}

// The spawners, sounds and effects, run in the game's scene as the example wires it.
public class SpawnerTests
{
	/// <summary>
	/// Read fresh on each use, so after a second `Scene()` rebuild it refers to the new player.
	/// </summary>
	static Transform Player { get { return GameScene.Player.transform; } }

	// The scene, with a probe on the Player.
	static Probe Scene()
	{
		GameScene.Build();
		// Returns the player's probe so a test can read what the player was sent, for example
		// damage.
		return GameScene.Player.AddComponent<Probe>();
	}

	/// <summary>
	/// Takes the first live instance of the type and throws if there is none.
	/// </summary>
	static T One<T>() { return EngineHost.Live<T>()[0]; }
	/// <summary>
	/// Unity names instantiated copies with a "(Clone)" suffix, so this finds only spawned copies
	/// and never the prefab or a scene original.
	/// </summary>
	static List<Transform> Clones(string name) { return EngineHost.Live<Transform>().Where(t => t.name == name + "(Clone)").ToList(); }
	/// <summary>
	/// Matches by prefix, so "crack at" counts a crack at any position, and "bear growl once" also
	/// matches any longer line that starts the same way.
	/// </summary>
	static int Heard(string text) { return EngineHost.Lines.Count(l => l.StartsWith("sound " + text)); }
	/// <summary>
	/// For example, "damage 30" becomes 30 once the seven-character prefix is cut off.
	/// </summary>
	static List<int> Damages(Probe p) { return p.Got.Where(m => m.StartsWith("damage")).Select(m => int.Parse(m.Substring(7))).ToList(); }
	/// <summary>
	/// Only x and z are used, so a point's own height never affects the ground value it is compared
	/// with.
	/// </summary>
	static float Ground(Vector3 p) { return GameScene.Height(p.x, p.z); }

	// Where a point is from the player, who faces +z: x to the right, z ahead.
	static Vector3 From(Vector3 p)
	{
		Vector3 d = p - Player.position;
		// Height is dropped so only horizontal distance counts. The x/z reading holds only while
		// the player faces +z, which is why the tests that turn the player do not use this for
		// direction.
		d.y = 0;
		return d;
	}

	/// <summary>
	/// The body stands on the ground and has a collider, so spawners that look for nearby colliders
	/// can find it. Its probe records what it is sent.
	/// </summary>
	static Probe Body(float x, float z)
	{
		var g = new GameObject("body", typeof(SphereCollider));
		g.transform.position = new Vector3(x, GameScene.Height(x, z), z);
		return g.AddComponent<Probe>();
	}

	/// <summary>
	/// `limit` is an absolute `Time.time`, not a duration. The loop also stops silently when the
	/// limit is reached, so callers assert afterwards that `done` actually happened.
	/// </summary>
	static void RunUntil(System.Func<bool> done, float limit)
	{
		while (!done() && Time.time < limit) EngineHost.Step(0.05f);
	}

	[Fact]
	public void AmmoPickupComesTenAheadAboveTheGroundAndGoesAfterItsLifetime()
	{
		Scene();
		EngineHost.Run(2.5f, 0.05f);
		// `Single` fails if no pickup spawned or if both an ammo and a medkit exist, so exactly
		// one of the two kinds must appear.
		Transform pickup = Clones("ammo").Concat(Clones("medkit")).Single();
		Assert.InRange(From(pickup.position).z, 9, 11);
		Assert.InRange(From(pickup.position).x, -1, 1);
		Assert.Equal(Ground(pickup.position) + 1, pickup.position.y, 3);
		EngineHost.Run(20, 0.05f);
		// A destroyed Unity object converts to false, so this asserts the pickup is gone.
		Assert.False(pickup);
		EngineHost.Run(10, 0.05f);
		Assert.Single(Clones("ammo").Concat(Clones("medkit")));
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void AnimalAppearsEightyFromThePlayerOnTheGroundUnderItsManager()
	{
		Scene();
		// Runs just past ten seconds, enough for the first animal to appear.
		EngineHost.Run(10.2f, 0.05f);
		// `Find` searches only children, so this also asserts the animal is parented under the
		// manager.
		Transform animal = GameScene.AnimalBoss.transform.Find("animal(Clone)");
		Assert.InRange(From(animal.position).magnitude, 79, 81);
		Assert.Equal(Ground(animal.position), animal.position.y, 2);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void OnlyTheStepOntoLevelFiveSendsHorrorToEveryAnimalOnce()
	{
		Scene();
		var manager = GameScene.AnimalBoss.GetComponent<animalsappearmanager>();
		Probe a = Body(450, 450), b = Body(550, 550);
		// Only objects tagged "animal" are expected to receive Horror. The two bodies are far
		// apart so both must be reached, not just the nearest.
		a.tag = b.tag = "animal";
		// Starting from 5, one LevelUp must send nothing. Starting from 3, three LevelUps must
		// send Horror exactly once, on the step onto five.
		manager.Restorelevel(5);
		manager.LevelUp();
		Assert.Empty(a.Got);
		manager.Restorelevel(3);
		manager.LevelUp();
		manager.LevelUp();
		manager.LevelUp();
		Assert.Equal(new[] { "Horror" }, a.Got);
		Assert.Equal(new[] { "Horror" }, b.Got);
	}

	[Fact]
	public void HorrorChanceOnSpawnGrowsToCertaintyAtLevelFiveAndDelayDestroySendsExplode()
	{
		Scene();
		var manager = GameScene.AnimalBoss.GetComponent<animalsappearmanager>();
		var beast = EngineHost.MakePrefab(new GameObject("beast"));
		beast.AddComponent<Probe>();
		manager.prefabeffects = new[] { beast.transform };
		// Spawns 45 effects, counts the clones that were sent Horror, then destroys them at once
		// so the next round counts only its own clones.
		System.Func<int> horrors = () =>
		{
			for (int i = 0; i < 45; i++) manager.Effects(80, 2, 60);
			int n = Clones("beast").Count(t => t.GetComponent<Probe>().Got.Contains("Horror"));
			foreach (Transform t in Clones("beast")) Object.DestroyImmediate(t.gameObject);
			return n;
		};
		// At the starting level, 10 to 30 of 45 is a wide band for a random chance. At level five,
		// all 45 must get Horror.
		Assert.InRange(horrors(), 10, 30);
		manager.Restorelevel(5);
		Assert.Equal(45, horrors());
		Probe target = Body(500, 520);
		// A one-second delay: nothing at 0.9 s, and Explode by 1.1 s.
		manager.StartCoroutine(manager.DelayDestroy(target.gameObject, 1));
		EngineHost.Run(0.9f);
		Assert.Empty(target.Got);
		EngineHost.Run(0.2f);
		Assert.Equal(new[] { "Explode" }, target.Got);
	}

	[Fact]
	public void BearComesThirtyAheadWithItsPreSoundAndLeavesDustAndBlood()
	{
		Probe me = Scene();
		Spawners.Music.Play();
		GameScene.BearBoss.SetActive(true);
		GameScene.BearBoss.SendMessage("Firstappear");
		// Running 35.1 s after Firstappear is enough for the bear to come, stop the music and deal
		// its first hit.
		EngineHost.Run(35.1f, 0.05f);
		Transform bear = GameScene.BearBoss.transform.GetChild(0);
		Assert.False(Spawners.Music.isPlaying);
		Assert.Equal(1, Heard("bear growl once"));
		Assert.Equal(1, Heard("bear roar once on bear(Clone)"));
		// The bear must be 30 ahead to within one decimal place, and on the ground.
		Assert.Equal(30, From(bear.position).z, 1);
		Assert.Equal(Ground(bear.position), bear.position.y, 2);
		Assert.InRange(Damages(me).Single(), 26, 35);
		EngineHost.Run(4, 0.05f);
		Assert.False(bear);
		Transform dust = Clones("bear dust").Single();
		// Exactly one blood object, either pool or splash, and it must be a child of the dust.
		Assert.Single(Clones("blood pool").Concat(Clones("blood splash")), t => t.parent == dust);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void BearsOwnTimerPlaysThePreSoundOnceAndTheMusicComesBackFortySecondsLater()
	{
		Scene();
		Spawners.Music.Play();
		GameScene.BearBoss.SetActive(true);
		// No Firstappear is sent here, so this waits for the manager's own timer, which must fire
		// between 50 and 180 seconds.
		RunUntil(() => GameScene.BearBoss.transform.childCount > 0, 181);
		Assert.InRange(Time.time, 50, 180);
		Assert.Equal(1, Heard("bear growl once"));
		Assert.False(Spawners.Music.isPlaying);
		// Music must still be off at 39.8 s after the bear appears and back on by 40.2 s.
		EngineHost.Run(39.8f, 0.05f);
		Assert.False(Spawners.Music.isPlaying);
		EngineHost.Run(0.4f, 0.05f);
		Assert.True(Spawners.Music.isPlaying);
	}

	[Fact]
	public void BearClawsHurtOnlyWhileThePlayerIsInsideItsRunReachesFiftyAndCrossEffectEndsIt()
	{
		Probe me = Scene();
		// Bodies at 45 and 55 from the spawn point: only the nearer one must be sent Run, so the
		// bear's reach lies between the two.
		Probe near = Body(545, 500), far = Body(555, 500);
		Transform prefab = GameScene.BearBoss.GetComponent<bearmanager>().prefabbear;
		// Instantiating the prefab directly skips the manager, so only the bear's own behaviour is
		// tested.
		Transform bear = Object.Instantiate(prefab, new Vector3(500, Ground(new Vector3(500, 0, 500)), 500), Quaternion.identity);
		Assert.Equal(new[] { "Run" }, near.Got);
		Assert.Empty(far.Got);
		EngineHost.Run(4);
		Assert.False(bear);
		// Without any trigger, a bear hits once in its four seconds.
		Assert.Single(Damages(me));
		bear = Object.Instantiate(prefab, bear.position, Quaternion.identity);
		// A trigger entry adds hits. With the second bear the total must reach four, and the last
		// two must each be 21 to 40.
		bear.SendMessage("OnTriggerEnter", GameScene.Player.GetComponent<Collider>());
		EngineHost.Run(4);
		Assert.Equal(4, Damages(me).Count);
		Assert.All(Damages(me).Skip(2), d => Assert.InRange(d, 21, 40));
		bear = Object.Instantiate(prefab, bear.position, Quaternion.identity);
		// One step first, so the new bear has started before CrossEffect. It must then be gone one
		// step later, leaving one dust per bear: three.
		EngineHost.Step();
		bear.SendMessage("CrossEffect");
		EngineHost.Step();
		Assert.False(bear);
		Assert.Equal(3, Clones("bear dust").Count);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void WitchComesFiveAheadTurnedAwayForTwentySecondsThenVanishes()
	{
		Scene();
		// A probe on the manager catches the RestoreCam message the witch sends when she vanishes.
		Probe manager = GameScene.FloristManager.AddComponent<Probe>();
		Spawners.Music.Play();
		GameScene.FloristManager.SetActive(true);
		GameScene.FloristManager.SendMessage("Firstappear");
		EngineHost.Run(35.1f, 0.05f);
		Transform witch = GameScene.FloristManager.transform.GetChild(0);
		Assert.False(Spawners.Music.isPlaying);
		Assert.Equal(1, Heard("witch song once on audioplayer2"));
		Assert.InRange(From(witch.position).z, 2, 8);
		Assert.InRange(From(witch.position).x, -3, 3);
		// A negative dot product between her forward and the direction to the player means she
		// faces away.
		Assert.True(Vector3.Dot(witch.forward, Player.position - witch.position) < 0);
		Vector3 at = witch.position;
		EngineHost.Run(20, 0.05f);
		Assert.False(witch);
		// The smoke must appear where she stood, to within 0.05.
		Assert.True(Vector3.Distance(at, Clones("vanish smoke").Single().position) < 0.05f);
		Assert.Equal(new[] { "RestoreCam" }, manager.Got);
		Assert.True(Spawners.Music.isPlaying);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void TwoWitchesAtOnceEachVanishWhereSheStood()
	{
		Scene();
		GameScene.FloristManager.SetActive(true);
		GameScene.FloristManager.SendMessage("Firstappear");
		// The second witch is called five seconds after the first, so at 55.1 s only the first has
		// vanished.
		EngineHost.Run(5, 0.05f);
		GameScene.FloristManager.SendMessage("Firstappear");
		EngineHost.Run(30.1f, 0.05f);
		Vector3 first = GameScene.FloristManager.transform.GetChild(0).position;
		// The player is moved before the first witch vanishes, so her smoke must use her own
		// position, not one worked out again from the player.
		Player.position += new Vector3(10, 0, 0);
		EngineHost.Run(20, 0.05f);
		Assert.True(Vector3.Distance(first, Clones("vanish smoke").Single().position) < 0.05f);
	}

	[Fact]
	public void BearAndWitchComeAgainAfterAPlacementOffTheWalkableAreaFails()
	{
		Scene();
		Player.position = new Vector3(1010, Ground(new Vector3(1010, 0, 500)), 500);
		// A 90° yaw turns the player toward +x, so a spot ahead of x = 1010 falls outside the
		// walkable area.
		Player.rotation = Quaternion.Euler(0, 90, 0);
		foreach (GameObject boss in new[] { GameScene.BearBoss, GameScene.FloristManager })
		{
			boss.SetActive(true);
			boss.SendMessage("Firstappear");
		}
		EngineHost.Run(35.1f, 0.05f);
		// The bear's growl still plays once even though neither boss could be placed.
		Assert.Equal(1, Heard("bear growl once"));
		Assert.Equal(0, GameScene.BearBoss.transform.childCount + GameScene.FloristManager.transform.childCount);
		Player.position = new Vector3(500, Ground(new Vector3(500, 0, 500)), 500);
		bool bear = false, witch = false;
		// `|=` keeps each flag once seen, in case a boss's child is later removed. The
		// non-short-circuit `&` updates both flags on every step.
		RunUntil(() => (bear |= GameScene.BearBoss.transform.childCount > 0) & (witch |= GameScene.FloristManager.transform.childCount > 0), 216);
		Assert.True(bear && witch);
	}

	[Fact]
	public void WitchPlacedOffTheWalkableAreaPutsTheMusicBackAtOnce()
	{
		Scene();
		Player.position = new Vector3(1010, Ground(new Vector3(1010, 0, 500)), 500);
		Player.rotation = Quaternion.Euler(0, 90, 0);
		Spawners.Music.Play();
		GameScene.FloristManager.SetActive(true);
		GameScene.FloristManager.SendMessage("Firstappear");
		EngineHost.Run(35.1f, 0.05f);
		Assert.Equal(1, Heard("witch song once on audioplayer2"));
		Assert.Equal(0, GameScene.FloristManager.transform.childCount);
		// With placement failed, the music must already be playing again with no wait.
		Assert.True(Spawners.Music.isPlaying);
	}

	[Fact]
	public void PlantsRingAStandingPlayerLieAheadOfAWalkingOneAndComeSoonerAndCloserPerLevel()
	{
		Scene();
		var body = GameScene.Player.GetComponent<Rigidbody>();
		RunUntil(() => Clones("thorns").Count + Clones("roots").Count > 0, 3);
		Transform plant = Clones("thorns").Concat(Clones("roots")).Single();
		Assert.Equal(10, From(plant.position).magnitude, 2);
		Assert.Equal(Ground(plant.position), plant.position.y, 3);
		RaycastHit hit;
		Physics.Raycast(plant.position + Vector3.up, Vector3.down, out hit);
		// The plant's up axis must match the ground normal found by a downward raycast.
		Assert.True(Vector3.Dot(plant.up, hit.normal) > 0.999f);
		GameScene.PlantBoss.SendMessage("LevelUp", 0);
		System.Func<int> plants = () => Clones("thorns").Count + Clones("roots").Count;
		int count = plants();
		// Waits for the first plant spawned after the LevelUp.
		RunUntil(() => plants() > count, 3);
		float from = Time.time;
		// The player is driven forward at 4 units/s until one more plant appears. Velocity is set
		// each step because physics can slow the body. The elapsed time is the spawn interval,
		// which must be 1.35 to 1.45 s.
		while (plants() == count + 1)
		{
			body.velocity = new Vector3(0, 0, 4);
			EngineHost.Step(0.05f);
		}
		Assert.InRange(Time.time - from, 1.35f, 1.45f);
		// `Last` takes the newest live plant, the one that came while the player walked.
		plant = EngineHost.Live<Transform>().Last(t => t.name == "thorns(Clone)" || t.name == "roots(Clone)");
		Assert.InRange(From(plant.position).z, 5, 7);
		Assert.InRange(From(plant.position).x, -1, 1);
		// The plant lives sixty seconds: still there at 59.9 s, gone by 60.1 s.
		EngineHost.Run(59.9f, 0.05f);
		Assert.True(plant);
		EngineHost.Run(0.2f, 0.05f);
		Assert.False(plant);
	}

	[Fact]
	public void StrikeLandsAheadWithThunderAndGoesAfterTenSeconds()
	{
		Scene();
		RunUntil(() => Clones("strike").Count > 0, 6);
		Transform strike = Clones("strike").Single();
		Assert.InRange(From(strike.position).z, 9, 11);
		Assert.Equal(Ground(strike.position), strike.position.y, 3);
		// The crack and the thunder must both be logged within a quarter second of the strike
		// appearing.
		EngineHost.Run(0.25f, 0.05f);
		Assert.Equal(1, Heard("crack at"));
		Assert.Equal(1, Heard("thunder once on Skyboss"));
		EngineHost.Run(9.8f, 0.05f);
		Assert.False(strike);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void DeclenchFreezesAndHurtsThePlayerOverAnEruptionOfThreeRocksForTenSeconds()
	{
		Probe me = Scene();
		var walker = GameScene.Player.GetComponent<FPSRigidBodyWalker>();
		// One step so the walker and ground monster have started before Declench.
		EngineHost.Step();
		GameScene.Managers.transform.Find("GroundMonster").SendMessage("Declench");
		Transform eruption = Clones("eruption").Single();
		Assert.Equal(Vector3.zero, From(eruption.position));
		Assert.Equal(Ground(Player.position), eruption.position.y, 3);
		Assert.Equal(new[] { "damage 5" }, me.Got);
		// Walk, run and current speed are all zero while the eruption lasts. Afterwards they must
		// return to 4, 8 and 4.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { walker.walkSpeed, walker.runSpeed, walker.speed });
		EngineHost.Run(2);
		List<Transform> rocks = Clones("rock");
		Assert.Equal(3, rocks.Count);
		// Each rock must land more than 0.5 ahead of the player.
		Assert.All(rocks, r => Assert.True(From(r.position).z > 0.5f));
		EngineHost.Run(7.9f);
		Assert.True(eruption);
		EngineHost.Run(0.2f);
		Assert.False(eruption);
		Assert.Equal(new[] { 4f, 8f, 4f }, new[] { walker.walkSpeed, walker.runSpeed, walker.speed });
	}

	[Fact]
	public void AmbianceSoundPlaysAMusicAheadAfterThreeToFourSecondsThenEveryHalfMinuteOrMore()
	{
		Scene();
		EngineHost.Run(2.9f, 0.05f);
		// Nothing at 2.9 s, and one sound spot by 4.1 s.
		Assert.Empty(Clones("sound spot"));
		EngineHost.Run(1.2f, 0.05f);
		Transform spot = Clones("sound spot").Single();
		Assert.InRange(From(spot.position).z, 5, 15);
		Assert.Equal(Ground(spot.position) + 2, spot.position.y, 3);
		// Exactly one of the two tracks must play, and it must play on the spot.
		Assert.Equal(1, EngineHost.Lines.Count(l => l == "sound wind howl on sound spot(Clone)" || l == "sound far bells on sound spot(Clone)"));
		EngineHost.Run(29.9f, 0.05f);
		Assert.Single(Clones("sound spot"));
		// After the gap of at least thirty seconds, waits up to 1200 steps (60 s) for the second
		// spot.
		for (int i = 0; i < 1200 && Clones("sound spot").Count < 2; i++) EngineHost.Step(0.05f);
		Assert.Equal(2, Clones("sound spot").Count);
	}

	[Fact]
	public void WhispersComeAfterThreeToNineteenSecondsThenEveryTenToNineteen()
	{
		Scene();
		// Either clip counts as a whisper.
		System.Func<int> whispers = () => Heard("whisper once on audioplayer2") + Heard("steps once on audioplayer2");
		EngineHost.Run(2.9f, 0.05f);
		Assert.Equal(0, whispers());
		RunUntil(() => whispers() == 1, 20.1f);
		float first = Time.time;
		RunUntil(() => whispers() == 2, 45);
		Assert.InRange(Time.time - first, 9.9f, 20.1f);
	}

	[Fact]
	public void StormThundersTwiceWithRumblesAndTheNextComesAMinuteOrMoreLater()
	{
		Scene();
		// Strikes from testeffects also log thunder, so turning them off leaves only the storm's
		// thunder in the count.
		One<testeffects>().enabled = false;
		EngineHost.Run(16.5f, 0.05f);
		Assert.Equal(2, Heard("thunder once on Skyboss"));
		// Sun shafts on the weapon camera are off during the storm.
		Assert.False(GameScene.WeaponCamera.GetComponent<SunShafts>().enabled);
		EngineHost.Run(10, 0.05f);
		Assert.Equal(2, Heard("rumble once on Skyboss"));
		EngineHost.Run(40, 0.05f);
		// Still only two thunders at 66.5 s, so the next storm is at least a minute away.
		Assert.Equal(2, Heard("thunder once on Skyboss"));
	}

	[Fact]
	public void ThunderMessagePutsTheStormOff()
	{
		Scene();
		One<testeffects>().enabled = false;
		EngineHost.Run(1, 0.05f);
		GameScene.SkyBoss.SendMessage("Thunder", 1);
		EngineHost.Run(30, 0.05f);
		// After the Thunder message, only one thunder line is logged in the next thirty seconds.
		Assert.Equal(1, Heard("thunder once on Skyboss"));
	}

	[Fact]
	public void SkyTurnsNightAndDayFadesItsMoonAndSunBothWaysAndStrikesAhead()
	{
		Scene();
		var sky = GameScene.SkyBoss.GetComponent<Sky>();
		// One step so the Sky component has started before its messages arrive.
		EngineHost.Step();
		GameScene.SkyBoss.SendMessage("NightMode");
		Assert.Equal(3.8f, sky.Cycle.TimeOfDay);
		Assert.Equal(0.35f, RenderSettings.ambientIntensity);
		GameScene.SkyBoss.SendMessage("LightChange");
		EngineHost.Run(10.2f, 0.05f);
		// Each LightChange fades the moon over about ten seconds: first to 0.17, then back down to
		// 0.12.
		Assert.Equal(0.17f, sky.Moon.LightIntensity, 2);
		GameScene.SkyBoss.SendMessage("LightChange");
		EngineHost.Run(10.2f, 0.05f);
		Assert.Equal(0.12f, sky.Moon.LightIntensity, 2);
		GameScene.SkyBoss.SendMessage("DayMode");
		Assert.Equal(17.55f, sky.Cycle.TimeOfDay);
		GameScene.SkyBoss.SendMessage("LightChange");
		EngineHost.Step();
		Assert.Equal(2.2f, sky.Sun.LightIntensity, 1);
		GameScene.SkyBoss.GetComponent<thundereffect>().Eclair(20, 3);
		Transform bolt = Clones("lightning").Single();
		Assert.InRange(From(bolt.position).z, 17, 23);
		Assert.Equal(Ground(bolt.position), bolt.position.y, 3);
		// The bolt's forward axis must point at the player.
		Assert.True(Vector3.Dot(bolt.forward, (Player.position - bolt.position).normalized) > 0.999f);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void LightningIsReplacedByScorchFacingThePlayerWhoseEmbersRetractAndRemoveIt()
	{
		Scene();
		EngineHost.Step();
		GameScene.SkyBoss.GetComponent<thundereffect>().Eclair(20, 0);
		Transform bolt = Clones("lightning").Single();
		RunUntil(() => !bolt, 2);
		Transform scorch = Clones("scorch").Single();
		// The bolt lasts about a second. The scorch that replaces it keeps the bolt's rotation.
		Assert.InRange(Time.time, 1, 1.1f);
		Assert.True(bolt.rotation == scorch.rotation);
		Transform embers = scorch.GetChild(0);
		EngineHost.Run(4.9f, 0.05f);
		Assert.False(embers.GetComponent<Animation>().IsPlaying("retract"));
		EngineHost.Run(0.2f, 0.05f);
		// The embers start retracting about five seconds after the scorch appears, and the scorch
		// is removed within one more second.
		Assert.True(embers.GetComponent<Animation>().IsPlaying("retract"));
		EngineHost.Run(1, 0.05f);
		Assert.False(scorch);
	}

	[Fact]
	public void TorchGoesOutForThreeSeconds()
	{
		Scene();
		RunUntil(() => Spawners.Torch.intensity == 0, 20.1f);
		// The torch goes out at some point between 3 and 20.1 seconds, then stays at zero for
		// three seconds before coming back on.
		Assert.InRange(Time.time, 3, 20.1f);
		EngineHost.Run(2.9f, 0.05f);
		Assert.Equal(0, Spawners.Torch.intensity);
		EngineHost.Run(0.2f, 0.05f);
		Assert.Equal(1, Spawners.Torch.intensity);
	}

	[Fact]
	public void StrikePushesBodiesWithinItsRadiusScalesItsParticlesAndCracks()
	{
		Scene();
		Transform prefab = One<testeffects>().prefabeffects[0];
		var near = new GameObject("near", typeof(Rigidbody), typeof(SphereCollider));
		var far = new GameObject("far", typeof(Rigidbody), typeof(SphereCollider));
		// Near is 3 from the strike's centre and far is 9, so the push radius lies between them.
		// Only near must gain +x velocity.
		near.transform.position = new Vector3(503, 20, 500);
		far.transform.position = new Vector3(509, 20, 500);
		Transform strike = Object.Instantiate(prefab, new Vector3(500, 20, 500), Quaternion.identity);
		EngineHost.Step();
		Assert.True(near.GetComponent<Rigidbody>().velocity.x > 1);
		Assert.Equal(0, far.GetComponent<Rigidbody>().velocity.x);
		// The position is logged in Unity's default one-decimal Vector3 format.
		Assert.Equal(1, Heard("crack at (500.0, 20.0, 500.0)"));
		var emitter = strike.GetComponent<ParticleEmitter>();
		Assert.Equal(0.2f, emitter.maxSize, 4);
	}

	[Fact]
	public void BloodSpotSpawnsABloodUnderItsParentOnEachEnable()
	{
		Scene();
		Transform dust = Object.Instantiate(GameScene.BearBoss.GetComponent<bearmanager>().prefabbear.GetComponent<bearanim>().effecttoend);
		GameObject spot = dust.Find("blood").gameObject;
		// Enabling the dust once gives one "blood …" child. Disabling and enabling its blood spot
		// again must add a second.
		Assert.Single(dust.Cast<Transform>(), t => t.name.StartsWith("blood "));
		spot.SetActive(false);
		spot.SetActive(true);
		Assert.Equal(2, dust.Cast<Transform>().Count(t => t.name.StartsWith("blood ")));
	}

	[Fact]
	public void RockIsPushedForwardUntilItsTimeAndFogDriftsByTheWind()
	{
		Scene();
		GameObject prefab = One<GroundMonster>().prefabeffects[0].GetComponent<PrefabNBE>().createThis[0];
		var rock = Object.Instantiate(prefab, new Vector3(500, 30, 500), Quaternion.identity).GetComponent<Rigidbody>();
		// Gravity is off so only the rock's own push changes its velocity.
		rock.useGravity = false;
		EngineHost.Run(0.6f);
		float pushed = rock.velocity.z;
		Assert.InRange(pushed, 9, 11);
		EngineHost.Run(0.4f);
		// The z velocity reached by 0.6 s must be unchanged 0.4 s later, so the push has stopped
		// by then.
		Assert.Equal(pushed, rock.velocity.z, 3);
		Assert.Equal(1, Spawners.FogCloud.GetComponent<Rigidbody>().velocity.x, 2);
	}

	[Fact]
	public void ParticleScaleHalvesTheVanishSmoke()
	{
		Scene();
		var smoke = Object.Instantiate(GameScene.FloristManager.GetComponent<floristmanager>().prefdispear).GetComponent<ParticleEmitter>();
		EngineHost.Step();
		Assert.Equal(0.05f, smoke.minSize, 4);
	}

	[Fact]
	public void RiverScrollsItsTexturesAndFogBandWrapsBothWays()
	{
		Scene();
		Material fog = Spawners.FogBand.GetComponent<Renderer>().material;
		EngineHost.Run(1.9f, 0.05f);
		// 0.95 after 1.9 s means 0.5 per second. Past 1.0 the offset must wrap back near 0.
		Assert.Equal(0.95f, fog.mainTextureOffset.x, 2);
		EngineHost.Run(0.2f, 0.05f);
		Assert.InRange(fog.mainTextureOffset.x, 0, 0.06f);
		fog.mainTextureOffset = new Vector2(0.01f, 0);
		Spawners.FogBand.GetComponent<AnimationUV2>().speed = -1;
		// With speed -1, 0.01 − 0.05 goes below zero and must wrap to exactly 1.
		EngineHost.Step(0.05f);
		Assert.Equal(1, fog.mainTextureOffset.x);
		Material river = Spawners.River.GetComponent<Renderer>().material;
		// River offsets are worked out from the time: main and height move at (n/2, n) and foam at
		// (n/4, n), where n is time × 0.1.
		float n = Time.time * 0.1f;
		Assert.True(river.GetTextureOffset("_MainTex") == new Vector2(n / 2, n) && river.GetTextureOffset("_HeightTex") == new Vector2(n / 2, n));
		Assert.True(river.GetTextureOffset("_FoamTex") == new Vector2(n / 4, n));
	}

	[Fact]
	public void WindmillRunsAtItsSpeedReversedEverySixSecondsUnlessRandomsenseIsOff()
	{
		Scene();
		Animation clips = Spawners.Windmill.GetComponent<Animation>();
		EngineHost.Step(0.05f);
		// The clips start at -0.5 and flip to +0.5 by 6.1 s.
		Assert.Equal(-0.5f, clips["turn"].speed);
		Assert.Equal(-0.5f, clips["creak"].speed);
		EngineHost.Run(6.1f, 0.05f);
		Assert.Equal(0.5f, clips["turn"].speed);
		// A fresh scene, so the reversal timer starts again with randomsense already off.
		Scene();
		Spawners.Windmill.GetComponent<animationrespeed>().randomsense = false;
		EngineHost.Run(7, 0.05f);
		Assert.Equal(0.5f, Spawners.Windmill.GetComponent<Animation>()["turn"].speed);
	}

	[Fact]
	public void GravestoneSitsUprightOnTheGroundAndFogWrapsPastNineFortyToForty()
	{
		Scene();
		EngineHost.Step();
		Vector3 stone = Spawners.Gravestone.transform.position;
		// The gravestone sits 0.05 above the ground with no rotation.
		Assert.Equal(Ground(stone) + 0.05f, stone.y, 3);
		Assert.Equal(Quaternion.identity, Spawners.Gravestone.transform.rotation);
		// The fog cloud drifts until it passes its limit, at about 4.5 s, then jumps back to x =
		// 40 at ground height.
		RunUntil(() => Spawners.FogCloud.transform.position.x < 900, 6);
		Vector3 fog = Spawners.FogCloud.transform.position;
		Assert.InRange(fog.x, 40, 40.1f);
		Assert.InRange(Time.time, 4.4f, 4.6f);
		Assert.Equal(Ground(fog), fog.y, 3);
	}
}
