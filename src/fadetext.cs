/*
 * Plays a random one-shot clip from Sounds through the AudioSource on audioplayer at random
 * intervals. Start schedules the first play 3 to 19 seconds in. Update calls StartAutoMusic once
 * that time passes. Each play schedules the next one 10 to 19 seconds later. insound is raised
 * before the play and cleared when it is rescheduled, so one deadline gives a single play.
 */
using System;
using UnityEngine;

[Serializable]
public class fadetext : MonoBehaviour
{
	public AudioClip Presounds;

	public AudioClip[] Sounds;

	public AudioClip[] Musics;

	public GameObject audioplayer;

	public GameObject lightPlayer;

	private int timetobreakmusic;

	private int nexttimebreakmusic;

	private bool insound;

	private int minap;

	private int maxap;

	private int levelhorror;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		minap = 5;
		maxap = 10;
		levelhorror = 0;
		RestartDelay();
		nexttimebreakmusic = UnityEngine.Random.Range(3, 20);
		UnityEngine.Debug.Log(nexttimebreakmusic);
		// The cast to int drops the fractional seconds, so the trigger can come up to a second
		// early: time 2.7 plus 5 gives 7, not 7.7.
		timetobreakmusic = (int)(UnityEngine.Time.time + nexttimebreakmusic);
	}

	public virtual void Update()
	{
		if (UnityEngine.Time.time > timetobreakmusic && !insound)
		{
			UnityEngine.Debug.Log("musiv");
			insound = true;
			StartAutoMusic();
		}
	}

	public virtual void StartAutoMusic()
	{
		MakeEffectMusic();
	}

	public virtual void RestartDelay()
	{
		int min = UnityEngine.Random.Range(minap, maxap);
		float nexttime = UnityEngine.Time.time + min;
	}

	public virtual void LevelUp()
	{
		RestartDelay();
	}

	public virtual void MakeEffectMusic()
	{
		// The int Range excludes its upper bound, so index runs from 0 to Sounds.Length - 1. An
		// empty Sounds array fails here.
		int index = UnityEngine.Random.Range(0, Sounds.Length);
		float volume = UnityEngine.Random.Range(5, 10);
		volume = 1f;
		((AudioSource)audioplayer.gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(Sounds[index], volume);
		// Range on ints excludes its upper bound, so the gap is 10 to 19 whole seconds.
		nexttimebreakmusic = UnityEngine.Random.Range(10, 20);
		timetobreakmusic = (int)(UnityEngine.Time.time + nexttimebreakmusic);
		insound = false;
	}

	public virtual void Main()
	{
	}

	public fadetext()
	{
	}
}
