using UnityEngine;

// The game's scene, built in code as the engine would load it: a terrain with relief, its walkable
// area, the cameras and the Player. The parts of the game add their objects in their own files.
public static class GameScene
{
	public static GameObject Player;
	public static GameObject MainCamera;
	public static GameObject WeaponCamera;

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
	}

	// The scripted run: the scene for a fixed simulated time.
	public static void Run()
	{
		Build();
		EngineHost.Run(10);
	}
}
