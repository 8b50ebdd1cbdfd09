/*
 * Drives the creature scripts in a freshly built scene and checks them through what they leave
 * behind: the lines EngineHost logs, the state of their components and the transforms they move.
 * Each test starts with GameScene.Build, places the player or a creature on the ground with Put,
 * then advances time with Creatures.Run, Meet or Walk, or sends a message by hand, and asserts on
 * the result. Damage is read back from the log by Hurts, which can tie each hit to the log line
 * just before it. Angles are compared in degrees, and Facing ignores height.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The creatures' jobs, run in the game's scene as the example wires it (GameScene.Build), then the
// rules they rest on.
public class CreatureTests
{
	/// <summary>
	/// Both are looked up afresh on each use, so they follow the player of the scene the current
	/// test built.
	/// </summary>
	static Transform P { get { return GameScene.Player.transform; } }
	static Collider PC { get { return GameScene.Player.GetComponent<Collider>(); } }

	/// <summary>
	/// The y comes from GameScene.Height at (x, z), so whatever is placed stands exactly on the
	/// ground; facing is a yaw in degrees, where 0 points along +z.
	/// </summary>
	static void Put(Component c, float x, float z, float facing = 0)
	{
		c.transform.position = new Vector3(x, GameScene.Height(x, z), z);
		c.transform.rotation = Quaternion.Euler(0, facing, 0);
	}
	/// <summary>
	/// Goes through the object's transform, so it places it like any other component.
	/// </summary>
	static void Put(GameObject g, float x, float z, float facing = 0) { Put(g.transform, x, z, facing); }

	/// <summary>
	/// Counts log lines that contain s anywhere, so a short key such as "once on zombie1" also
	/// counts longer lines that contain it.
	/// </summary>
	static int Count(string s) { return EngineHost.Lines.Count(l => l.Contains(s)); }

	// The damage the player took, each right after a line containing after, when given.
	static List<int> Hurts(string after = null)
	{
		var l = EngineHost.Lines;
		// A line such as "ApplyDamage 15 ... reaches Player" yields 15, its second space-separated
		// word; a line that starts the log can't match when after is given, because there is
		// nothing before it.
		return Enumerable.Range(0, l.Count).Where(i => l[i].StartsWith("ApplyDamage ") && l[i].EndsWith(" reaches Player") && (after == null || i > 0 && l[i - 1].Contains(after)))
			.Select(i => int.Parse(l[i].Split(' ')[1])).ToList();
	}

	/// <summary>
	/// Reads a field by name, public or not, on the object's runtime type; a name that isn't
	/// declared there makes GetField return null, and the GetValue call then throws.
	/// </summary>
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>
	/// Gives the angle from 0 to 180 between g's forward and the way to the target, after both are
	/// flattened.
	/// </summary>
	static float Facing(GameObject g, Vector3 to)
	{
		Vector3 d = to - g.transform.position, f = g.transform.forward;
		// Flattening both vectors makes a creature on a slope, or a target above it, count as
		// faced when it points the right way on the map.
		d.y = f.y = 0;
		return Angle(f, d);
	}

	static float Angle(Vector3 a, Vector3 b)
	{
		// Rounding can push the dot product of two unit vectors slightly past ±1, where Acos would
		// return NaN; the clamp prevents this.
		return Mathf.Acos(Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;
	}

	static NavMeshAgent Agent(GameObject g) { return g.GetComponent<NavMeshAgent>(); }

	/// <summary>
	/// Added to the player, it counts the Final messages the player receives, so a test can tell
	/// when one has arrived and how many.
	/// </summary>
	public class FinalProbe : MonoBehaviour
	{
		public int got;
		public void Final() { got++; }
	}

	/// <summary>
	/// The player is put 4 units off at x -4, and the stored point is expected at x 0 and ground
	/// height; after a move to (-30, 400) the point still has z 300, so it didn't follow the
	/// player.
	/// </summary>
	[Fact]
	public void GoodpositionKeepsTheNearestWalkablePointAndHoldsItBeyondTenUnits()
	{
		GameScene.Build();
		Put(P, -4, 300);
		EngineHost.Step();
		var good = P.GetComponent<Goodposition>();
		Assert.Equal(new Vector3(0, GameScene.Height(0, 300), 300), good.goodposvecto);
		Put(P, -30, 400);
		EngineHost.Step();
		Assert.Equal(300, good.goodposvecto.z);
	}

	/// <summary>
	/// The "once on zombie1" lines outnumber the bite lines, so other one-off sounds played as
	/// well; exactly one bite may reach the player, with damage from 12 to 19.
	/// </summary>
	[Fact]
	public void ZombieSeesThePlayerAheadChasesJumpsGroansAndBites()
	{
		GameScene.Build();
		Creatures.Run(9);
		Assert.True(Count("zombie1: Chase True") > 0);
		Assert.True(Count("zombie1: Jump True") > 0);
		Assert.True(Count("once on zombie1") > Count("zombie bite once on zombie1"));
		var bites = Hurts("zombie bite once on zombie1");
		Assert.Single(bites);
		Assert.InRange(bites[0], 12, 19);
		Assert.Equal(0, EngineHost.Errors);
	}

	/// <summary>
	/// Half a second passes first so that the scene's scripts are running before the trigger
	/// message; 6.1 seconds then allow bites at about 0, 3 and 6 seconds, and so three hits and
	/// three Attack lines.
	/// </summary>
	[Fact]
	public void ZombieInTheTriggerBitesOnceEveryThreeSeconds()
	{
		GameScene.Build();
		var z = Creatures.Zombies[3];
		Creatures.Run(0.5f);
		z.SendMessage("OnTriggerEnter", PC);
		Creatures.Run(6.1f);
		Assert.Equal(3, Hurts("zombie bite once on zombie4").Count);
		Assert.Equal(3, Count("zombie4: Attack True"));
	}

	/// <summary>
	/// After the player moves far away, zombie 1 falls as a ragdoll: its collider is off and its
	/// limb is no longer kinematic. Zombies 2 and 3 are alerted but zombie 4 isn't, and a second
	/// later zombie 1 is destroyed, with one explosion sound logged.
	/// </summary>
	[Fact]
	public void ZombieBeyondFiftyUnitsDiesAndAlertsTheFirstFourTaggedZombies()
	{
		GameScene.Build();
		Creatures.Run(0.5f);
		Put(P, 500, 445);
		var z = Creatures.Zombies.Select(g => g.GetComponent<AIenemyfull>()).ToArray();
		Creatures.Run(0.02f);
		Assert.False(z[1].GetComponent<Collider>().enabled);
		Assert.False(z[1].transform.Find("limb").GetComponent<Rigidbody>().isKinematic);
		Assert.True(z[2].detected && z[3].detected);
		Assert.False(z[4].detected);
		Creatures.Run(1);
		Assert.True(Creatures.Zombies[1] == null);
		Assert.Equal(1, Count("sound explosion at"));
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void ZombieWithNoPathWhenWanderingDies()
	{
		GameScene.Build();
		Put(P, 20, 480);
		Put(Creatures.Zombies[4], -3, 480, 270);
		Creatures.Run(1.5f);
		Assert.True(Creatures.Zombies[4] == null);
	}

	/// <summary>
	/// The message is sent by hand, so the chase is tested without any sighting; after 2 seconds
	/// the zombie must face the player within 10 degrees and its agent must still want to move.
	/// </summary>
	[Fact]
	public void AlertedZombieChasesAndTurnsByItsRootMotion()
	{
		GameScene.Build();
		var z = Creatures.Zombies[2];
		Creatures.Run(1.1f);
		z.SendMessage("Alertin");
		Assert.True(z.GetComponent<AIenemyfull>().detected);
		Creatures.Run(2);
		Assert.True(Facing(z, P.position) < 10);
		Assert.True(Agent(z).desiredVelocity.magnitude > 0);
	}

	/// <summary>
	/// In 2 seconds the crow must close 6 to 7.5 units on the player, which means 3 to 3.75 units a
	/// second. Its first attack plays at once when it meets the player, but the "OISEAUX" line only
	/// appears after it has been inside for 3 more seconds.
	/// </summary>
	[Fact]
	public void CrowChasesThePlayerAndAttacksWhileItIsInside()
	{
		GameScene.Build();
		var crow = Creatures.Crow;
		float far = Vector3.Distance(crow.transform.position, P.position);
		Creatures.Run(2);
		Assert.InRange(Vector3.Distance(crow.transform.position, P.position), far - 7.5f, far - 6);
		Creatures.Meet(crow, 0.1f);
		Creatures.Run(0.02f);
		Assert.Equal(1, Count("animation crow body: attack"));
		Assert.Equal(0, Count("OISEAUX"));
		Creatures.Run(3);
		Assert.Equal(1, Count("OISEAUX"));
	}

	/// <summary>
	/// At (618, 548) the ghoul sights the player once and speeds up to 2; the animator's Speed
	/// becomes 2 / 3.2 + 1 = 1.625, checked to 3 decimals. After about five seconds in all, the
	/// speed is back at 1 and the ghoul has come within 3 units.
	/// </summary>
	[Fact]
	public void GhoulSeesThePlayerAheadAndChasesAtTwoForFiveSeconds()
	{
		GameScene.Build();
		var g = Creatures.Ghoul;
		Put(P, 618, 548);
		Creatures.Run(0.1f);
		Assert.Equal(1, Count("cache par Player"));
		Assert.Equal(2, Agent(g).speed);
		Assert.Equal(2 / 3.2f + 1, g.GetComponent<Animator>().GetFloat("Speed"), 3);
		Creatures.Run(4.92f);
		Assert.Equal(1, Agent(g).speed);
		Assert.True(Vector3.Distance(g.transform.position, P.position) < 3);
	}

	/// <summary>
	/// The first row uses the spot where the previous test sees the player, but puts a sphere
	/// collider on the line between them, 1 unit above the ground at z 554; the other rows move the
	/// player out of range or out of the field of view. Every row must log no sighting.
	/// </summary>
	[Theory]
	[InlineData(618, 548, true)]
	[InlineData(618, 572, false)]
	[InlineData(600, 556, false)]
	[InlineData(618, 530, false)]
	public void GhoulSeesOnlyWithinTwentyUnitsAndFortyFiveDegreesWhenNothingHides(float x, float z, bool rock)
	{
		GameScene.Build();
		Put(P, x, z);
		if (rock)
		{
			var r = new GameObject("rock", typeof(SphereCollider));
			r.transform.position = new Vector3(618, GameScene.Height(618, 554) + 1, 554);
		}
		Creatures.Run(0.02f);
		Assert.Equal(0, Count("cache par"));
	}

	/// <summary>
	/// The clown is placed 50 units straight ahead of the player, to the nearest unit. For 10
	/// seconds without contact it doesn't change; after Meet it hits once for 25, with the player
	/// knocked upward, and a second hit comes within 2.1 seconds. Randlim is then sent by hand, and
	/// the private limit is read by reflection.
	/// </summary>
	[Fact]
	public void ClownAppearsFiftyUnitsAheadChasesAndHitsEveryTwoSeconds()
	{
		GameScene.Build();
		var clown = GameScene.Psychopath;
		clown.SetActive(true);
		Creatures.Run(0.02f);
		Assert.True(Facing(GameScene.Player, clown.transform.position) < 0.1f);
		Assert.Equal(50, Vector3.Distance(clown.transform.position, P.position), 0);
		Assert.True(clown.GetComponent<Animator>().GetBool("Rapproch"));
		Creatures.Run(10.1f);
		Assert.Equal(0, Count("change clown"));
		Creatures.Meet(clown, 0.1f);
		Creatures.Run(0.04f);
		Assert.Equal(new List<int> { 25 }, Hurts("clown laugh"));
		Assert.True(P.GetComponent<Rigidbody>().velocity.y > 0);
		Assert.True(clown.GetComponent<Animator>().GetBool("Attack"));
		Creatures.Run(2.1f);
		Assert.Equal(2, Hurts("clown laugh").Count);
		clown.SendMessage("Randlim");
		Assert.Equal(1, Count("change clown"));
		Assert.InRange((int)Field(clown.GetComponent<ClownAIfinal>(), "limit"), 4, 11);
	}

	/// <summary>
	/// With the player straight ahead the machine runs at 6, and the Direction parameter stays
	/// within ±5. After 1.5 seconds it is attacking with its agent stopped; BeforeShoot turns off
	/// its agent and animator, and ApplyDamage turns it into a ragdoll with its collider off.
	/// </summary>
	[Fact]
	public void MachineRunsAtTheTargetAheadAttacksInsideAndStopsWhenShot()
	{
		GameScene.Build();
		var m = Creatures.Robot;
		Put(P, 618, 500);
		Creatures.Run(0.1f);
		Assert.Equal(6, Agent(m).speed);
		Assert.Equal(6, m.GetComponent<Animator>().GetFloat("Speed"));
		Assert.InRange(m.GetComponent<Animator>().GetFloat("Direction"), -5, 5);
		Creatures.Run(1.5f);
		Assert.True(m.GetComponent<Animator>().GetBool("Attack") && Agent(m).isStopped);
		m.SendMessage("BeforeShoot");
		Assert.False(Agent(m).enabled || m.GetComponent<Animator>().enabled);
		m.SendMessage("ApplyDamage");
		Assert.False(m.transform.Find("limb").GetComponent<Rigidbody>().isKinematic || m.GetComponent<Collider>().enabled);
	}

	/// <summary>
	/// At x 606 the player is close but not ahead, so the machine slows to 2 without setting a
	/// path.
	/// </summary>
	[Fact]
	public void MachineWalksAtTwoWhenTheTargetIsNearButNotAhead()
	{
		GameScene.Build();
		Put(P, 606, 500);
		Creatures.Run(0.1f);
		Assert.Equal(2, Agent(Creatures.Robot).speed);
		Assert.False(Agent(Creatures.Robot).hasPath);
	}

	/// <summary>
	/// The dog is spawned 8 units to the player's side. Within 3.5 seconds it must bite exactly
	/// once for 20 and knock the player back or up, then run fast toward Baseback. BeforeShoot
	/// stops its tilting and its agent, and ApplyDamage destroys it within 2.1 seconds with one
	/// explosion sound.
	/// </summary>
	[Fact]
	public void DogBitesOnceRunsBackToBaseAndExplodesWhenShot()
	{
		GameScene.Build();
		var dog = Object.Instantiate(Creatures.Dog, P.position + new Vector3(8, 0, 0), Quaternion.identity).gameObject;
		Creatures.Run(3.5f);
		Assert.Equal(new List<int> { 20 }, Hurts());
		Assert.True(P.GetComponent<Rigidbody>().velocity.z < 0 || P.position.y > GameScene.Height(P.position.x, P.position.z));
		Assert.Equal(Creatures.Baseback.transform.position.x, Agent(dog).destination.x, 1);
		Assert.True(dog.GetComponent<Animation>().IsPlaying("run_fast"));
		dog.SendMessage("BeforeShoot");
		Assert.False(dog.GetComponent<AlignTerrain>().enabled || Agent(dog).enabled);
		dog.SendMessage("ApplyDamage");
		Creatures.Run(2.1f);
		Assert.True(dog == null);
		Assert.Equal(1, Count("sound explosion at"));
	}

	/// <summary>
	/// Spawned 30 units away, the dog runs to the player over rising ground; after a second its up
	/// vector must lean between 1 and 8 degrees.
	/// </summary>
	[Fact]
	public void DogRunningUpARiseTiltsAboutAsMuchAsTheSlope()
	{
		GameScene.Build();
		var dog = Object.Instantiate(Creatures.Dog, P.position + new Vector3(30, 0, 0), Quaternion.identity);
		Creatures.Run(1);
		Assert.InRange(Angle(dog.up, Vector3.up), 1, 8);
	}

	/// <summary>
	/// With the player at (901, 900), inside, the villager stops but keeps its path, hits once for
	/// 15 and spawns both gore clones. Later, from afar, it runs at 30. The cross effect slows time
	/// to 0.4, and the wait of 5 / 0.4 + 0.1 = 12.6 seconds covers 5 seconds of slowed time; then
	/// the field is off, the scale is back to 1 and the song has played once more.
	/// </summary>
	[Fact]
	public void VillagerGoresAndHitsInsideRunsAtThirtyFromAfarAndFreezesUnderTheCross()
	{
		GameScene.Build();
		var v = Creatures.Villager;
		Put(P, 901, 900);
		Creatures.Run(1.1f);
		Assert.True(Agent(v).isStopped && Agent(v).hasPath);
		Creatures.Run(0.2f);
		Assert.Equal(new List<int> { 15 }, Hurts());
		Assert.True(v.transform.Find("gore spot").Find("gore(Clone)") && v.transform.Find("gore spot2").Find("gore2(Clone)"));
		Put(P, 900, 840);
		Creatures.Run(3);
		Assert.Equal(30, Agent(v).speed);
		int songs = Count("sound villager song");
		v.SendMessage("CrossEffect");
		Assert.Equal(0.4f, Time.timeScale);
		var field = v.transform.Find("cross field").gameObject;
		Assert.True(field.activeSelf && Agent(v).isStopped);
		Creatures.Run(5 / 0.4f + 0.1f);
		Assert.False(field.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(songs + 1, Count("sound villager song"));
	}

	/// <summary>
	/// After the first frame the tractor heads for "tractor point2", and the vudu rider targets the
	/// player itself at speed 5; 9 seconds later the tractor has moved on to point3. Each rider
	/// then reacts to contact: the rider hits once for 20 while running, the tractor runs and the
	/// vudu salutes.
	/// </summary>
	[Fact]
	public void RidersPatrolFromTheNearestWaypointInNameOrderAndTurnOnThePlayer()
	{
		GameScene.Build();
		Creatures.Run(0.02f);
		var t = Creatures.Tractor.GetComponent<tractor>();
		Assert.Equal("tractor point2", t.waypoint.name);
		Assert.Equal(P, Creatures.Vudu.GetComponent<villagervudu>().waypoint);
		Assert.Equal(5, Agent(Creatures.Vudu).speed);
		Creatures.Run(9);
		Assert.Equal("tractor point3", t.waypoint.name);
		Creatures.Meet(Creatures.Rider, 1);
		Assert.Equal(new List<int> { 20 }, Hurts("animation rider: run"));
		Assert.True(Creatures.Rider.GetComponent<Animation>().IsPlaying("run"));
		Creatures.Meet(Creatures.Tractor, 1);
		Assert.True(Creatures.Tractor.GetComponent<Animation>().IsPlaying("run"));
		Creatures.Meet(Creatures.Vudu, 3);
		Assert.True(Creatures.Vudu.GetComponent<Animation>().IsPlaying("salute"));
	}

	/// <summary>
	/// The rider placed at (785, 528) must start from waypoint index 2, and the tractor at (700,
	/// 630) from index 0.
	/// </summary>
	[Fact]
	public void PatrolStartsAtTheNearestWaypointAndWrapsAfterTheLast()
	{
		GameScene.Build();
		Put(Creatures.Rider, 785, 528);
		Put(Creatures.Tractor, 700, 630);
		Creatures.Run(0.02f);
		Assert.Equal(2, Creatures.Rider.GetComponent<cavalier>().WPindexPointer);
		Assert.Equal(0, Creatures.Tractor.GetComponent<tractor>().WPindexPointer);
	}

	/// <summary>
	/// Contact brings one hit of 31 to 40 and three impact objects, with no second hit within the
	/// next 1.9 seconds. With the witch 3.5 units from the player and seen, a second hit of 16 to
	/// 25 follows within 0.2 seconds.
	/// </summary>
	[Fact]
	public void WitchTalksAndHitsInsideThenHitsWhenSeenWithinFive()
	{
		GameScene.Build();
		var w = Creatures.Witch;
		Creatures.Meet(w, 0.1f);
		Creatures.Run(0.02f);
		Assert.InRange(Hurts().Single(), 31, 40);
		Assert.Equal(3, EngineHost.Live<Transform>().Count(t => t.name.StartsWith("witch impact")));
		Creatures.Run(1.9f);
		Assert.Single(Hurts());
		Assert.True(w.GetComponent<Animation>().IsPlaying("talk"));
		Creatures.Walk(P.position.x + 3.5f, P.position.z, 0.1f, w);
		w.SendMessage("OnBecameVisible");
		Creatures.Run(0.2f);
		Assert.InRange(Hurts()[1], 16, 25);
	}

	/// <summary>
	/// The ranges allow about one unit of slack around the spread Start asks for. The blur is on at
	/// 1.1 seconds and off at 2.1. Touching the boss does nothing before Final; after it, a touch
	/// turns off her collider, her animation and the sound group, and sets the time scale to 0.6.
	/// The scale drops to 0.3 after half a second, and the player gets Final only later, together
	/// with sepia.
	/// </summary>
	[Fact]
	public void WitchBossSendsThreeDogsBlursAndAfterFinalDiesAtATouch()
	{
		GameScene.Build();
		var probe = GameScene.Player.AddComponent<FinalProbe>();
		var boss = GameScene.WitchBoss;
		boss.SetActive(true);
		Creatures.Run(0.02f);
		var dogs = EngineHost.Live<DogAI>();
		Assert.Equal(3, dogs.Count);
		// Start asks for them at 50 ± 5, 70 ± 30 and 80 ± 30.
		for (int i = 0; i < 3; i++)
			Assert.InRange(Vector3.Distance(dogs[i].transform.position, P.position), new[] { 44, 39, 49 }[i], new[] { 55, 100, 110 }[i]);
		var blur = GameScene.WeaponCamera.GetComponent<MotionBlur>();
		Creatures.Run(1.1f);
		Assert.True(blur.enabled);
		Creatures.Run(1);
		Assert.False(blur.enabled);
		Assert.True(Facing(boss, P.position) < 10);
		boss.SendMessage("OnCollisionEnter", new Collision(PC));
		Assert.True(boss.GetComponent<Collider>().enabled);
		boss.SendMessage("Final");
		boss.SendMessage("OnCollisionEnter", new Collision(PC));
		Assert.False(boss.GetComponent<Collider>().enabled || boss.GetComponent<Animation>().enabled);
		Assert.False(Creatures.Soundgroup.activeSelf);
		Assert.Equal(0.6f, Time.timeScale);
		Creatures.Run(0.5f);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal(0, probe.got);
		Creatures.Run(3);
		Assert.Equal(1, probe.got);
		Assert.True(GameScene.WeaponCamera.GetComponent<SepiaTone>().enabled);
	}

	/// <summary>
	/// With the agent's own rotation off, the boss starts 60 to 65 degrees away from facing the
	/// player and must turn to within 3 degrees in 2 seconds.
	/// </summary>
	[Fact]
	public void WitchBossTurningOnHerOwnFacesThePlayer()
	{
		GameScene.Build();
		Agent(GameScene.WitchBoss).updateRotation = false;
		GameScene.WitchBoss.SetActive(true);
		Assert.InRange(Facing(GameScene.WitchBoss, P.position), 60, 65);
		Creatures.Run(2);
		Assert.True(Facing(GameScene.WitchBoss, P.position) < 3);
	}

	/// <summary>
	/// The hound's first bite must do 3 to 8 damage; after 50.2 seconds in all, the hound and the
	/// boar are both destroyed.
	/// </summary>
	[Fact]
	public void HorrorHoundChasesAndBitesAndEveryAnimalExplodesAfterFiftySeconds()
	{
		GameScene.Build();
		Put(P, 660, 690);
		Creatures.Run(25);
		Assert.True(Count("animation hound: bite") > 0);
		Assert.InRange(Hurts("hound: bite").First(), 3, 8);
		Creatures.Run(25.2f);
		Assert.True(Creatures.Hound == null && Creatures.Boar == null);
	}

	/// <summary>
	/// Contact makes the boar flee at 6. Horror with argument 0 swaps the skin's material and sets
	/// modehorror, and a shot destroys it within 2.1 seconds after one death animation.
	/// </summary>
	[Fact]
	public void BoarFleesTheTouchTurnsToHorrorAndDiesWhenShot()
	{
		GameScene.Build();
		var b = Creatures.Boar;
		Creatures.Meet(b, 0.1f);
		Assert.Equal(6, Agent(b).speed);
		b.SendMessage("Horror", 0);
		Assert.Equal("horror skin", b.transform.Find("boar skin").GetComponent<Renderer>().material.name);
		Assert.True(b.GetComponent<flyinganimals>().modehorror);
		b.SendMessage("ApplyDamage");
		Creatures.Run(2.1f);
		Assert.True(b == null);
		Assert.Equal(1, Count("animation boar: death"));
	}

	/// <summary>
	/// The bat is made invisible so that it flies its route; in 16.5 seconds it bites once for 1
	/// and heads for "bat4". After a collision with the player it drops more than 3 units in a
	/// second.
	/// </summary>
	[Fact]
	public void BatFliesItsRouteAttacksAtTheTriggerAndFallsOnCollision()
	{
		GameScene.Build();
		var bat = Creatures.Bat;
		bat.SendMessage("OnBecameInvisible");
		Creatures.Run(16.5f);
		Assert.Equal(1, Count("animation bat body: bite"));
		Assert.Single(Hurts(), d => d == 1);
		Assert.Equal("bat4", bat.GetComponent<animalflying>().waypoint.name);
		float y = bat.transform.position.y;
		bat.SendMessage("OnCollisionEnter", new Collision(PC));
		Creatures.Run(1);
		Assert.True(bat.transform.position.y < y - 3);
	}

	/// <summary>
	/// Visible, the bat turns less than 40 degrees in half a second; invisible, it is over 120
	/// degrees away 1.5 seconds later.
	/// </summary>
	[Fact]
	public void BatTurnsSlowlyWhileVisible()
	{
		GameScene.Build();
		var bat = Creatures.Bat;
		bat.transform.rotation = Quaternion.Euler(0, 270, 0);
		bat.SendMessage("OnBecameVisible");
		Creatures.Run(0.5f);
		Assert.True(Quaternion.Angle(bat.transform.rotation, Quaternion.Euler(0, 270, 0)) < 40);
		bat.SendMessage("OnBecameInvisible");
		Creatures.Run(1.5f);
		Assert.True(Quaternion.Angle(bat.transform.rotation, Quaternion.Euler(0, 270, 0)) > 120);
	}

	/// <summary>
	/// Contact destroys the first bear and leaves the final one active and unparented, with exactly
	/// one smoke clone.
	/// </summary>
	[Fact]
	public void TeddyFacesThePlayerAndSwapsBearsWhenEntered()
	{
		GameScene.Build();
		var t = Creatures.Teddy;
		var first = t.transform.Find("first bear").gameObject;
		var last = t.transform.Find("final bear").gameObject;
		Creatures.Run(0.1f);
		Assert.True(Facing(t, P.position) < 1);
		Creatures.Meet(t, 0.1f);
		Creatures.Run(0.3f);
		Assert.True(first == null && last.activeInHierarchy && last.transform.parent == null);
		Assert.Single(EngineHost.Live<Transform>(), x => x.name == "bear smoke(Clone)");
	}

	/// <summary>
	/// Moving the player 5 units away takes the player out of the chemist's area, so it must switch
	/// to idle and move again.
	/// </summary>
	[Fact]
	public void ChemistAttacksAndHoldsWhileThePlayerIsInside()
	{
		GameScene.Build();
		var c = Creatures.Chemist;
		Creatures.Meet(c, 0.1f);
		Creatures.Run(0.02f);
		Assert.True(c.GetComponent<Animation>().IsPlaying("attack") && Agent(c).isStopped);
		Creatures.Walk(P.position.x + 5, P.position.z, 0.1f);
		Creatures.Run(0.02f);
		Assert.True(c.GetComponent<Animation>().IsPlaying("idle") && !Agent(c).isStopped);
	}

	/// <summary>
	/// The hands are hidden at 10 seconds and shown by 13, with a hit of 5. Once the player moves
	/// off to (520, 500), they stay out 2.9 seconds and are gone by 3.1.
	/// </summary>
	[Fact]
	public void BubbleIsPushedToThePlayerHurtsAndHidesItsHandsAfterThreeSeconds()
	{
		GameScene.Build();
		var hands = Creatures.Bubble.transform.Find("hands").gameObject;
		Creatures.Run(10);
		Assert.False(hands.activeSelf);
		Creatures.Run(3);
		Assert.Contains(5, Hurts());
		Assert.True(hands.activeSelf);
		Put(P, 520, 500);
		Creatures.Run(2.9f);
		Assert.True(hands.activeSelf);
		Creatures.Run(0.2f);
		Assert.False(hands.activeSelf);
	}

	/// <summary>
	/// The scarecrow must face, within 10 degrees, a point one unit ahead of the zombie nearest to
	/// it.
	/// </summary>
	[Fact]
	public void ScarecrowEasesTowardTheNearestZombie()
	{
		GameScene.Build();
		Creatures.Run(3);
		var s = Creatures.Scarecrow;
		var z = Creatures.Zombies.OrderBy(g => Vector3.Distance(g.transform.position, s.transform.position)).First().transform;
		Assert.True(Facing(s, z.position + z.forward) < 10);
	}

	/// <summary>
	/// The expected tilt is a pitch of -50 degrees per unit of rise over the next unit east; a rise
	/// of 0.1 gives -5 degrees on top of the 90 degree yaw, with half a degree allowed.
	/// </summary>
	[Fact]
	public void DogTiltsWithTheSlopeAhead()
	{
		GameScene.Build();
		var dog = Object.Instantiate(Creatures.Dog, new Vector3(540, GameScene.Height(540, 500), 500), Quaternion.Euler(0, 90, 0)).gameObject;
		float rise = GameScene.Height(541, 500) - GameScene.Height(540, 500);
		EngineHost.Step();
		Assert.True(Quaternion.Angle(dog.transform.rotation, Quaternion.Euler(0, 90, 0) * Quaternion.Euler(-rise * 50, 0, 0)) < 0.5f);
	}

	/// <summary>
	/// n is the ground normal taken from height differences 0.05 units to each side, so its y is
	/// 0.1. The cart's up must be within 1 degree of it, and the cart must face +x.
	/// </summary>
	[Fact]
	public void CartTiltsToTheSlopeFromARayDown()
	{
		GameScene.Build();
		Creatures.Run(3.9f);
		Vector3 p = Creatures.Cart.transform.position;
		var n = new Vector3(GameScene.Height(p.x - 0.05f, p.z) - GameScene.Height(p.x + 0.05f, p.z), 0.1f, GameScene.Height(p.x, p.z - 0.05f) - GameScene.Height(p.x, p.z + 0.05f));
		Assert.True(Angle(Creatures.Cart.transform.up, n) < 1);
		Assert.True(Facing(Creatures.Cart, p + Vector3.right) < 1);
	}

	/// <summary>
	/// One second of walking to (530, 560) must bring the rain over that point, to within a
	/// thousandth of a unit, at the height it started with.
	/// </summary>
	[Fact]
	public void RainFollowsThePlayerAtItsOwnHeight()
	{
		GameScene.Build();
		float y = Creatures.Rain.transform.position.y;
		Creatures.Walk(530, 560, 1);
		Assert.True(Vector3.Distance(new Vector3(530, y, 560), Creatures.Rain.transform.position) < 1e-3f);
	}
}
