using UnityEngine;

// The game's scene, built in code as the engine would load it: a terrain with relief, its walkable
// area, the cameras, the Player and the objects that the parts of the game share. Each part adds
// its objects in its own file: Creatures.cs, Spawners.cs, Story.cs.
public static class GameScene
{
	public static GameObject Player;
	public static GameObject MainCamera;
	public static GameObject WeaponCamera;

	// The bosses that bossofthegame wakes, one level each, inactive until then.
	public static GameObject WitchBoss;
	public static GameObject Psychopath;
	public static GameObject BearBoss;
	public static GameObject FloristManager;
	// Always on: the sky, the animals, the plant, the zombies and the managers (off when the game is won).
	public static GameObject SkyBoss;
	public static GameObject AnimalBoss;
	public static GameObject PlantBoss;
	public static GameObject ZombieGroup;
	public static GameObject Managers;

	// The terrain's height at (x, z): low hills.
	public static float Height(float x, float z)
	{
		return 3 * Mathf.Sin(x / 25) + 2 * Mathf.Cos(z / 35) + 5;
	}

	// A fresh scene with every object in place, before its first frame.
	public static void Build(int seed = 1)
	{
		EngineHost.Reset(seed);
		var ground = new GameObject("Terrain", typeof(Terrain), typeof(TerrainCollider));
		var terrain = ground.GetComponent<Terrain>();
		terrain.height = Height;
		Terrain.activeTerrain = terrain;
		UnityEngine.AI.NavMesh.SetWalkableArea(0, 0, 1000, 1000);

		Player = new GameObject("Player");
		Player.tag = "Player";
		Player.transform.position = new Vector3(500, Height(500, 500), 500);
		Player.AddComponent<Rigidbody>();
		Player.AddComponent<SphereCollider>();
		Player.AddComponent<FPSRigidBodyWalker>();
		Player.AddComponent<Goodposition>();

		MainCamera = new GameObject("Main Camera", typeof(Camera));
		MainCamera.tag = "MainCamera";
		MainCamera.transform.parent = Player.transform;
		MainCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
		WeaponCamera = new GameObject("Weapon Camera", typeof(Camera));
		WeaponCamera.transform.parent = MainCamera.transform;
		WeaponCamera.transform.localPosition = Vector3.zero;
		// The camera effects, off until a script turns them on; the sun shafts are on.
		foreach (System.Type effect in new[] { typeof(MotionBlur), typeof(Grayscale), typeof(SepiaTone), typeof(BlurEffect) })
			((Behaviour)WeaponCamera.AddComponent(effect)).enabled = false;
		WeaponCamera.AddComponent<SunShafts>();

		WitchBoss = Slot("witchboss", false);
		Psychopath = Slot("psychopath", false);
		BearBoss = Slot("Bboss", false);
		FloristManager = Slot("floristmanager", false);
		SkyBoss = Slot("Skyboss", true);
		AnimalBoss = Slot("Animalboss", true);
		PlantBoss = Slot("PlantBoss", true);
		ZombieGroup = Slot("zombiegroup", true);
		Managers = Slot("managersgroup", true);

		Creatures.Build();
		Spawners.Build();
		Story.Build();
	}

	static GameObject Slot(string name, bool active)
	{
		var g = new GameObject(name);
		g.SetActive(active);
		return g;
	}

	// The scripted run: the scene for a fixed simulated time.
	public static void Run()
	{
		Build();
		Spawners.Play();
		Story.Play();
		Creatures.Play();
		Story.Win();
	}
}
