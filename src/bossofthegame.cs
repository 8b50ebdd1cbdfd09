/*
 * Drives game progression from a count of collected books. Each book raises totalbooks, refreshes
 * the book UI, activates the next boss object in a fixed order and broadcasts LevelUp to the enemy
 * groups. RestoreSave rebuilds the same state in one step from a saved count. On-screen text comes
 * from instantiating message prefabs and setting their GUIText. Final, intro and outtro are timed
 * coroutines that run the ending and the opening hints, and ispressed is cleared once AddBook or
 * Testlevel finishes waiting.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class bossofthegame : MonoBehaviour
{

	public GameObject themix;
	public Transform prefmessage;
	public Transform prefmessage2;
	public Transform preflittlemessage;
	/// <summary>
	/// Holds the most recent little message so Littlemess can destroy it before it shows the next
	/// one.
	/// </summary>
	private Transform Message;
	/// <summary>
	/// Number of books collected. Values 1 to 5 select which boss Checklevel and Testlevel bring
	/// in.
	/// </summary>
	public int totalbooks;
	public GameObject totbooksui;
	public GameObject witchboss;
	public GameObject screenboss;
	public GameObject Bboss;
	public GameObject Skyboss;
	public GameObject Animalboss;
	public GameObject PlantBoss;
	public GameObject psychopath;
	public GameObject managersgroup;
	public GameObject zombiegroup;
	public GameObject Menumanager;
	public GameObject thehud;
	public GameObject clown;

	public GameObject floristmanager;
	public GameObject chimistsgroup;
	/// <summary>
	/// Set back to false at the end of AddBook and Testlevel, after their waits.
	/// </summary>
	public bool ispressed;
	public Font alterfont;
	public GameObject audioplayer;
	public GameObject audioplayer2;
	public GameObject audiotalk ;
	public AudioClip Sounds;
	/// <summary>
	/// Sent to AddBooktest before it is incremented, so the first Testlevel call sends 0, the next
	/// sends 1, and so on.
	/// </summary>
	public int fortest;

	public virtual  void  Start ()
	{
		// Resets the time scale to normal speed so WaitForSeconds delays and physics run at their
		// usual rate.
		Time.timeScale = 1;
		fortest = 0;
		themix.SendMessage ("ToMusic");



	}


	public virtual  void  Update ()
	{
		if (Input.GetKey ("m") && !ispressed) {
		}




	}

	public virtual  void  ScreenMessage (string txt)
	{
		// Keeps the prefab's own font size and color. title and credit use the same prefab but
		// override the size and color.
		Transform me = Instantiate (prefmessage);
		((GUIText)me.GetComponent (typeof(GUIText))).text = txt;

	}
	public virtual  void  title (string txt)
	{
		Transform me = Instantiate (prefmessage);
		((GUIText)me.GetComponent (typeof(GUIText))).text = txt;
		((GUIText)me.GetComponent (typeof(GUIText))).fontSize = 60;
	}
	public virtual  void  credit (string txt)
	{
		Transform me = Instantiate (prefmessage);
		((GUIText)me.GetComponent (typeof(GUIText))).text = txt;
		((GUIText)me.GetComponent (typeof(GUIText))).fontSize = 30;
		((GUIText)me.GetComponent (typeof(GUIText))).color = Color.white;
	}
	/// <summary>
	/// Shows one short message at a time. Any previous message is destroyed first. The new object
	/// stays empty for 1 second, then gets its text, and is removed 5 seconds later.
	/// </summary>
	public virtual  IEnumerator  Littlemess (string txt)
	{
		if (Message) {
			Destroy (Message.gameObject);
		}
		// Stored in both the field and a local. A later call can then destroy this message through
		// the field, while this coroutine keeps its own reference.
		Transform mess = Message = Instantiate (preflittlemessage);
		yield return new  WaitForSeconds (1);
		((GUIText)mess.GetComponent (typeof(GUIText))).text = txt;
		yield return new  WaitForSeconds (5);
		// Skips the destroy if a newer Littlemess call has already removed this object.
		if (mess) {
			Destroy (mess.gameObject);
			Debug.LogError ("DESTROY MESSAGE");
		}
	}




	/// <summary>
	/// The thresholds add up. For example, level 3 activates the witch, psychopath and Bboss but
	/// not floristmanager, and level 5 or more also sends Final to the witch. No text is shown and
	/// no Firstappear is sent here.
	/// </summary>
	public virtual  void  RestoreSave (int level)
	{
		totalbooks = level;
		totbooksui.SendMessage ("RefreshBooks", totalbooks);

		if (level > 0) {
			witchboss.SetActive (true);

		}

		if (level > 1) {
			psychopath.SetActive (true);
		}

		if (level > 2) {
			Bboss.SetActive (true);
		}

		if (level > 3) {
			floristmanager.SetActive (true);
		}

		if (level > 4) {
			witchboss.SendMessage ("Final", SendMessageOptions.DontRequireReceiver);
		}

		// Every group receives the raw level so it can restore its own state. DontRequireReceiver
		// lets objects without a handler ignore the message.
		Animalboss.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);
		zombiegroup.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);
		PlantBoss.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);

		witchboss.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);
		Bboss.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);
		floristmanager.SendMessageUpwards ("Restorelevel", level, SendMessageOptions.DontRequireReceiver);
	}



	/// <summary>
	/// Follows the same boss order as AddBook but shows only the number as text. It also notifies
	/// the menu and levels up floristmanager, leaves the audio alone, and clears ispressed after 3
	/// seconds.
	/// </summary>
	public virtual  IEnumerator  Testlevel ()
	{
		totalbooks = totalbooks + 1;
		Menumanager.SendMessageUpwards ("AddBooktest", fortest, SendMessageOptions.DontRequireReceiver);
		fortest = fortest + 1;
		// The checks run after the increment, so a call that moves the count from 0 to 1 brings in
		// the witch. Counts above 5 match no branch but still send LevelUp.
		if (totalbooks == 1) {
			ScreenMessage ("1");
			witchboss.SetActive (true);
			witchboss.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
		}
		if (totalbooks == 2) {
			ScreenMessage ("2");
			psychopath.SetActive (true);
		}
		if (totalbooks == 3) {
			ScreenMessage ("3");
			Bboss.SetActive (true);
			Bboss.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
		}
		if (totalbooks == 4) {
			ScreenMessage ("4");
			floristmanager.SetActive (true);
			floristmanager.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
		}
		if (totalbooks == 5) {
			ScreenMessage ("TUEZ LA SORCIERE");
			witchboss.SendMessage ("Final", SendMessageOptions.DontRequireReceiver);
		}

		witchboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		zombiegroup.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		Animalboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		Bboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		floristmanager.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		((PlantBoss.GetComponent ("florist")) as  MonoBehaviour).Invoke ("LevelUp", 0);
		Skyboss.SendMessage ("Thunder", 1);


		yield return new  WaitForSeconds (3);
		ispressed = false;
	}

	/// <summary>
	/// Handles a collected book. It bumps the count, refreshes the UI and starts Checklevel. It
	/// then pauses the main music, plays Sounds once on the second player, broadcasts LevelUp, and
	/// resumes the music after 10 seconds.
	/// </summary>
	public virtual  IEnumerator  AddBook ()
	{
		totalbooks = totalbooks + 1;
		totbooksui.SendMessage ("RefreshBooks", totalbooks);
		// Runs as a separate coroutine, so Checklevel's 25-second wait at book 1 does not delay
		// the audio and LevelUp steps that follow.
		StartCoroutine (Checklevel ());
		((AudioSource)audioplayer.gameObject.GetComponent (typeof(AudioSource))).Pause ();
		((AudioSource)audioplayer2.gameObject.GetComponent (typeof(AudioSource))).PlayOneShot (Sounds, 1);
		witchboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		zombiegroup.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		Animalboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		Bboss.SendMessageUpwards ("LevelUp", 0, SendMessageOptions.DontRequireReceiver);
		((PlantBoss.GetComponent ("florist")) as  MonoBehaviour).Invoke ("LevelUp", 0);
		Skyboss.SendMessage ("Thunder", 1);
		yield return new  WaitForSeconds (10);
		((AudioSource)audioplayer.gameObject.GetComponent (typeof(AudioSource))).Play ();
		ispressed = false;
	}

	public virtual  void  Soundso (int index)
	{
		themix.SendMessage ("Soundgo", index);
	}

	/// <summary>
	/// Reads the count without changing it, so it must be started after totalbooks has been
	/// increased.
	/// </summary>
	public virtual  IEnumerator  Checklevel ()
	{
		if (totalbooks == 1) {
			ScreenMessage ("THE WITCH");
			witchboss.SetActive (true);
			witchboss.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
			yield return new  WaitForSeconds (25);

		}
		if (totalbooks == 2) {
			ScreenMessage ("THE PSYCHO CLOWN");
			psychopath.SetActive (true);
		}
		if (totalbooks == 3) {
			ScreenMessage ("THE TEDDY BEAR");
			Bboss.SetActive (true);
			Bboss.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
		}
		if (totalbooks == 4) {
			ScreenMessage ("THE PLANT");
			floristmanager.SetActive (true);
			floristmanager.SendMessageUpwards ("Firstappear", 0, SendMessageOptions.DontRequireReceiver);
		}
		if (totalbooks == 5) {
			ScreenMessage ("THE LAST BOOKS \n TOUCH OR SHOOT THE WITCH");
			witchboss.SendMessage ("Final", SendMessageOptions.DontRequireReceiver);
		}


	}


	/// <summary>
	/// Reports the win to the menu and deactivates managersgroup. It shows YOU WIN after 1 second,
	/// starts outtro 1 second later, and reloads scene index 0 after 10 more seconds, 12 seconds in
	/// all.
	/// </summary>
	public virtual  IEnumerator  Final ()
	{
		Menumanager.SendMessageUpwards ("Win", 0, SendMessageOptions.DontRequireReceiver);
		managersgroup.SetActive (false);
		yield return new  WaitForSeconds (1);
		ScreenMessage ("YOU WIN");
		yield return new  WaitForSeconds (1);
		StartCoroutine (outtro ());
		yield return new  WaitForSeconds (10);
		Application.LoadLevel (0);
	}





	public virtual  void  Diep ()
	{
		// Hides the HUD object.
		thehud.SetActive (false);
	}



	/// <summary>
	/// Keeps zombiegroup inactive while the hints play. The waits of 5 + 6 × 5 seconds mean the
	/// zombies return about 35 seconds after the start.
	/// </summary>
	public virtual  IEnumerator  intro ()
	{
		zombiegroup.SetActive (false);
		yield return new  WaitForSeconds (5);
		credit ("Developed by \n DOE Jordan");
		yield return new  WaitForSeconds (6);
		credit ("TAKE RED PLANTS, AMMOS,AND EXTRA-LIFES WITH E");
		yield return new  WaitForSeconds (6);
		credit ("PUSH AND SHOOT EXPLOSIVE BARRELS");
		yield return new  WaitForSeconds (6);
		// Thunder with argument 0 is sent alongside some of the later hints.
		Skyboss.SendMessageUpwards ("Thunder", 0, SendMessageOptions.DontRequireReceiver);
		credit ("FIND  5 BOOKS TO BE \n ABLE TO KILL THE WITCH \n SHE IS THE BIG BOSS OF OTHERS");
		yield return new  WaitForSeconds (6);


		Skyboss.SendMessageUpwards ("Thunder", 0, SendMessageOptions.DontRequireReceiver);
		credit ("MOUSEWHEEL TO CHANGE WEAPON \n SOME CREATURES ARE UNSTOPPABLE AND IMMORTAL");
		yield return new  WaitForSeconds (6);
		Skyboss.SendMessageUpwards ("Thunder", 0, SendMessageOptions.DontRequireReceiver);
		credit ("ESC to RESTART GAME");
		zombiegroup.SetActive (true);
	}



	/// <summary>
	/// Runs during Final's 10-second wait, so this credit appears 2 seconds after outtro starts,
	/// before the scene reloads.
	/// </summary>
	public virtual  IEnumerator  outtro ()
	{
		yield return new  WaitForSeconds (2);
		credit ("Developed by DOE Jordan");
	}





	public virtual  void  Stopgame ()
	{
	}

	public virtual  void  Main ()
	{
	}
	public bossofthegame() {
		fortest = 0;
	}
}
