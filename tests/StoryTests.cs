/*
 * Drives the story through messages to the player and the boss, then checks the log, boss
 * activation, the HUD, the save and other scene-wide behaviour. `Scene` builds and steps once so
 * every Start has run before a test sends anything. `Logged` needs an exact log line, while
 * `HudBooks` and `Witch` read the book counter and the witch's killable state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The story, the HUD and the save, through the game's scene as the example wires it.
public class StoryTests
{
	static bossofthegame Boss { get { return Story.Boss; } }

	static void Scene()
	{
		GameScene.Build();
		EngineHost.Step();
	}

	static bool Logged(string line) { return EngineHost.Lines.Contains(line); }
	/// <summary>
	/// The component is fetched by type name and cast to Text.
	/// </summary>
	static string HudBooks() { return ((Text)Story.Hud.transform.Find("books").GetComponent("Text")).text; }
	static witchlast Witch() { return GameScene.WitchBoss.GetComponent<witchlast>(); }

	[Fact]
	public void StartPutsTimeBackAndTheMusicOn()
	{
		GameScene.Build();
		// The time scale is set before the first step, so Start must put it back to 1.
		Time.timeScale = 0.3f;
		EngineHost.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Logged("sound music on themix"));
	}

	[Fact]
	public void ABookCountsUpWakesTheWitchAndPausesTheMusicForTenSeconds()
	{
		Scene();
		GameObject book = Story.Books[0];
		book.SendMessage("PickUpItem");
		EngineHost.Step();
		Assert.False(book);
		Assert.Equal(1, Boss.totalbooks);
		Assert.Equal("1/5", HudBooks());
		Assert.True(Logged("text message(Clone): THE WITCH"));
		Assert.True(GameScene.WitchBoss.activeSelf);
		Assert.False(GameScene.Psychopath.activeSelf);
		Assert.True(Logged("sound paused on audioplayer"));
		Assert.True(Logged("sound book once on audioplayer2"));
		// The night music may already be logged, so its count is taken as a baseline.
		int played = EngineHost.Lines.Count(l => l == "sound night music on audioplayer");
		EngineHost.Run(9.9f);
		Assert.Equal(played, EngineHost.Lines.Count(l => l == "sound night music on audioplayer"));
		// The music stays paused at 9.9 s and plays again by 10.1 s.
		EngineHost.Run(0.2f);
		Assert.Equal(played + 1, EngineHost.Lines.Count(l => l == "sound night music on audioplayer"));
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void EachBookWakesTheNextBossAndFiveMakeTheWitchKillable()
	{
		Scene();
		string[] messages = { "THE WITCH", "THE PSYCHO CLOWN", "THE TEDDY BEAR", "THE PLANT", "THE LAST BOOKS \n TOUCH OR SHOOT THE WITCH" };
		// There are four bosses for five books. Book i wakes bosses 0 to i, and the fifth book
		// wakes none new.
		GameObject[] bosses = { GameScene.WitchBoss, GameScene.Psychopath, GameScene.BearBoss, GameScene.FloristManager };
		for (int i = 0; i < 5; i++)
		{
			// Checked before each book, so the witch must stay unkillable through the first four.
			Assert.False(Witch() != null && Witch().iskillable);
			GameScene.Player.SendMessage("AddBook");
			EngineHost.Run(0.1f);
			Assert.True(Logged("text message(Clone): " + messages[i]));
			Assert.Equal((i + 1) + "/5", HudBooks());
			for (int b = 0; b < 4; b++) Assert.Equal(b <= i, bosses[b].activeSelf);
		}
		Assert.True(Witch().iskillable);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void TestlevelNumbersItsMessagesAndAtFiveMakesTheWitchKillable()
	{
		Scene();
		// Five Testlevel messages must show "1" to "4" and then the fifth message, with fortest
		// ending at 5.
		for (int i = 1; i <= 5; i++) GameScene.Player.SendMessage("Testlevel");
		EngineHost.Step();
		foreach (string m in new[] { "1", "2", "3", "4", "TUEZ LA SORCIERE" }) Assert.True(Logged("text message(Clone): " + m));
		Assert.Equal(5, Boss.fortest);
		Assert.True(GameScene.FloristManager.activeSelf);
		Assert.True(Witch().iskillable);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void RestoreSaveWakesTheBossesUpToTheLevelAndNoMore()
	{
		Scene();
		GameScene.Player.SendMessage("RestoreSave", 3);
		EngineHost.Step();
		Assert.True(GameScene.WitchBoss.activeSelf);
		Assert.True(GameScene.Psychopath.activeSelf);
		Assert.True(GameScene.BearBoss.activeSelf);
		Assert.False(GameScene.FloristManager.activeSelf);
		Assert.False(Witch().iskillable);
		Assert.Equal("3/5", HudBooks());
		// Restoring a save wakes the bosses without showing any story message.
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("text message(Clone)"));

		// No step is needed: level 5 must wake the fourth boss and make the witch killable at
		// once.
		GameScene.Player.SendMessage("RestoreSave", 5);
		Assert.True(GameScene.FloristManager.activeSelf);
		Assert.True(Witch().iskillable);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void TouchingTheKillableWitchWinsAndLoadsTheFirstScene()
	{
		Scene();
		GameScene.Player.SendMessage("RestoreSave", 5);
		EngineHost.Step();
		GameScene.WitchBoss.SendMessage("OnCollisionEnter", new Collision(GameScene.Player.GetComponent<Collider>()));
		// The witch's death slows time to 0.3: her fall takes 3 s, the win 1 s more of slowed time.
		EngineHost.Run(4);
		Assert.False(GameScene.Managers.activeSelf);
		Assert.False(Logged("text message(Clone): YOU WIN"));
		EngineHost.Run(4);
		Assert.True(Logged("text message(Clone): YOU WIN"));
		// At 8 s, -1 shows no scene has loaded yet. Scene 0 must be loaded after the credit line,
		// 40 s later.
		Assert.Equal(-1, Application.loadedLevel);
		EngineHost.Run(40);
		Assert.True(Logged("text message(Clone): Developed by DOE Jordan"));
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void TheIntroHoldsTheZombiesBackThroughItsCredits()
	{
		Scene();
		GameScene.Player.SendMessage("intro");
		Assert.False(GameScene.ZombieGroup.activeSelf);
		// The zombies stay inactive for 34 s through the credits and are active by 36 s.
		EngineHost.Run(34);
		Assert.False(GameScene.ZombieGroup.activeSelf);
		Assert.True(Logged("text message(Clone): Developed by \n DOE Jordan"));
		EngineHost.Run(2);
		Assert.True(GameScene.ZombieGroup.activeSelf);
		Assert.True(Logged("text message(Clone): ESC to RESTART GAME"));
	}

	[Fact]
	public void MessagesAndTheHud()
	{
		Scene();
		Boss.title("TITLE");
		Boss.credit("CREDIT");
		GUIText[] texts = EngineHost.Live<GUIText>().Where(t => t.name == "message(Clone)").ToArray();
		Assert.Equal(60, texts.Single(t => t.text == "TITLE").fontSize);
		Assert.Equal(30, texts.Single(t => t.text == "CREDIT").fontSize);
		Assert.Equal(Color.white, texts.Single(t => t.text == "CREDIT").color);

		// One small message at a time: a second one removes the first.
		GameScene.Player.SendMessage("Littlemess", "first");
		EngineHost.Run(1.1f);
		GameScene.Player.SendMessage("Littlemess", "second");
		EngineHost.Run(1.1f);
		GUIText little = EngineHost.Live<GUIText>().Single(t => t.name == "little message(Clone)");
		Assert.Equal("second", little.text);
		// The first call's end leaves the second message to its own six seconds.
		EngineHost.Run(4);
		Assert.True(little);
		// The second message appeared at 1.1 s, so its six seconds end at 7.1 s: it is still shown
		// at 6.2 s and gone at 7.2 s.
		EngineHost.Run(1);
		Assert.DoesNotContain(EngineHost.Live<GUIText>(), t => t.name == "little message(Clone)");

		Boss.Soundso(1);
		Assert.True(Logged("sound bell once on themix"));
		Uimanager ui = Story.Hud.GetComponent<Uimanager>();
		ui.RefreshLife(80);
		ui.RefreshAmmo(12);
		Assert.Equal("80%", ui.healthui.GetComponent<Text>().text);
		Assert.Equal("12", ui.ammoui.GetComponent<Text>().text);
		Boss.Diep();
		Assert.False(Story.Hud.activeSelf);
	}

	[Fact]
	public void TheSaveTheCounterTheFpsAndTheCursor()
	{
		Scene();
		thesave save = GameObject.Find("thesave").GetComponent<thesave>();
		Assert.Equal(5, save.Books.Length);
		save.level = 4;
		save.Books[2] = true;
		// Refresh resets level to 0, credits to 3 and every book to false.
		save.Refresh();
		Assert.Equal(0, save.level);
		Assert.Equal(3, save.credits);
		Assert.DoesNotContain(true, save.Books);

		Screen.width = 1000;
		Screen.height = 500;
		EngineHost.Step();
		Vector2 offset = GameObject.Find("totalbooks").GetComponent<GUIText>().pixelOffset;
		// The screen size is put back before the asserts, so a failed assert cannot leave a
		// 1000×500 screen for later tests.
		Screen.width = 1920;
		Screen.height = 1080;
		Assert.Equal(780, offset.x, 3);
		Assert.Equal(50, offset.y, 3);

		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		// Each step must unlock and show the cursor.
		EngineHost.Step();
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);

		Assert.Null(GameObject.Find("FPS Display"));
		// The FPS display appears after about a second. Its text reads milliseconds with one
		// decimal and FPS with two, and it is removed when its FPS object is deactivated.
		EngineHost.Run(1.1f);
		GUIText fps = GameObject.Find("FPS Display").GetComponent<GUIText>();
		Assert.Matches(@"^\d+\.\dms \d+\.\d\dFPS$", fps.text);
		GameObject.Find("FPS").SetActive(false);
		Assert.False(fps);
	}
}
