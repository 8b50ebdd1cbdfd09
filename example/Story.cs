using UnityEngine;
using UnityEngine.UI;

// The story in the game's scene: bossofthegame on the Player, wired to the bosses, the HUD, the
// message prefabs, the music (the spawners' players) and the menu object; five books around the map; the save, the FPS
// display, the cursor fix and the book counter's GUIText. Play picks the books up; Win touches the
// witch.
public static class Story
{
	public static bossofthegame Boss;
	public static GameObject Hud;
	public static GameObject Menu;
	public static GameObject[] Books = new GameObject[5];

	public static void Build()
	{
		var mix = new GameObject("themix", typeof(AudioSource));
		mix.GetComponent<AudioSource>().clip = new AudioClip("music", 120);
		mix.GetComponent<AudioSource>().playOnAwake = false;
		mix.AddComponent<themix>().Sounds = new[] { new AudioClip("scream", 2), new AudioClip("bell", 3) };

		Hud = new GameObject("HUD");
		var ui = Hud.AddComponent<Uimanager>();
		ui.healthui = HudText("health");
		ui.ammoui = HudText("ammo");
		ui.totalbooks = HudText("books");
		Menu = new GameObject("Menumanager");

		Boss = GameScene.Player.AddComponent<bossofthegame>();
		Boss.themix = mix;
		Boss.prefmessage = MessagePrefab("message");
		Boss.preflittlemessage = MessagePrefab("little message");
		Boss.totbooksui = Hud;
		Boss.thehud = Hud;
		Boss.Menumanager = Menu;
		Boss.audioplayer = Spawners.Music.gameObject;
		Boss.audioplayer2 = Spawners.Effects.gameObject;
		Boss.Sounds = new AudioClip("book", 4);
		Boss.witchboss = GameScene.WitchBoss;
		Boss.psychopath = GameScene.Psychopath;
		Boss.Bboss = GameScene.BearBoss;
		Boss.floristmanager = GameScene.FloristManager;
		Boss.Skyboss = GameScene.SkyBoss;
		Boss.Animalboss = GameScene.AnimalBoss;
		Boss.PlantBoss = GameScene.PlantBoss;
		Boss.zombiegroup = GameScene.ZombieGroup;
		Boss.managersgroup = GameScene.Managers;

		for (int i = 0; i < 5; i++)
		{
			Books[i] = new GameObject("book" + (i + 1));
			float a = i * 72 * Mathf.Deg2Rad;
			Books[i].transform.position = Ground(500 + 60 * Mathf.Sin(a), 500 + 60 * Mathf.Cos(a));
			var book = Books[i].AddComponent<books>();
			book.boss = GameScene.Player;
			book.index = i;
		}

		new GameObject("thesave", typeof(thesave));
		new GameObject("FPS", typeof(ShowFps));
		new GameObject("cursor", typeof(fixcursorlock));
		new GameObject("totalbooks", typeof(GUIText), typeof(totalbooks));
	}

	static GameObject HudText(string name)
	{
		var g = new GameObject(name, typeof(Text));
		g.transform.parent = Hud.transform;
		return g;
	}

	static Transform MessagePrefab(string name)
	{
		var g = EngineHost.MakePrefab(new GameObject(name));
		g.AddComponent<GUIText>().fontSize = 40;
		return g.transform;
	}

	static Vector3 Ground(float x, float z)
	{
		return new Vector3(x, GameScene.Height(x, z), z);
	}

	// The player walks to each book and picks it up, as the pick-up key sends PickUpItem; then
	// touches the witch, which wins the game.
	public static void Play()
	{
		Debug.Log("-- the story: the intro's credits, five books, then the witch");
		GameScene.Player.SendMessage("intro");
		Wait(36);
		foreach (GameObject book in Books)
		{
			GameScene.Player.transform.position = book.transform.position + new Vector3(1, 0, 0);
			book.SendMessage("PickUpItem");
			Wait(26);
		}
	}

	// The player touches the witch, killable since the fifth book, and wins.
	public static void Win()
	{
		Debug.Log("-- the story: the player touches the witch");
		GameObject witch = GameScene.WitchBoss;
		GameScene.Player.transform.position = witch.transform.position + new Vector3(0, 0, -1);
		witch.SendMessage("OnCollisionEnter", new Collision(GameScene.Player.GetComponent<Collider>()));
		Wait(15);
	}

	// Frames until the game's own (scaled) time has gone on by the given seconds.
	static void Wait(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end) EngineHost.Step(0.05f);
	}
}
