/*
 * Schedules appearances of a witch prefab near the Player-tagged object. RestartDelay picks a wait
 * of 50 to 179 seconds. When that passes, Approch switches the audio and calls MoveTo, which
 * places the witch on the nav mesh near a jittered point ahead of the player. DelayDestroy later
 * resumes the ambient audio, spawns the vanish effect, sends RestoreCam up the witch's hierarchy
 * and destroys it. levelhorror is raised by LevelUp and set by Restorelevel, but nothing in this
 * class reads it.
 */
using System;
using UnityEngine;

[Serializable]
public class floristmanager : MonoBehaviour
{
	public Transform target;

	public Transform pref;

	public Transform prefdispear;

	public string othetargettag;

	public Transform prefabwitch;

	public GameObject scrmanager;

	private int timetobreak;

	private int nexttimebreak;

	private bool inmove;

	private bool prefisvisible;

	public GameObject audioplayer;

	public GameObject audioplayer2;

	public AudioClip Sounds;

	public AudioClip[] Musics;

	private int minap;

	private int maxap;

	public int levelhorror;

	public virtual void Awake()
	{
		target = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Start()
	{
		minap = 50;
		maxap = 180;
		RestartDelay();
	}

	public virtual void Update()
	{
		if (Time.time > timetobreak && !inmove)
		{
			Approch();
		}
	}

	public virtual void Approch()
	{
		int d = 5;
		int t = 5;
		// Ambient audio is paused and Musics[0] plays on the second player. DelayDestroy resumes
		// the ambient audio, or MoveTo at once when no witch is placed.
		int noise = 20;
		((AudioSource)audioplayer.gameObject.GetComponent(typeof(AudioSource))).Pause();
		((AudioSource)audioplayer2.gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(Musics[0]);
		// Arguments bind by position to MoveTo(d, t, noise), so the witch stays for 20 seconds and
		// the jitter is up to 3 units either way.
		MoveTo(d, noise, 3);
	}

	public virtual void MoveTo(int d, float t, int noise)
	{
		inmove = true;
		// The next appearance is scheduled before the spawn attempt, so a failed nav mesh sample
		// still waits a full new delay.
		RestartDelay();
		Vector3 newPos = target.position + target.forward * d;
		Vector3 randomnoise = new Vector3(UnityEngine.Random.Range(-noise, noise), 0f, UnityEngine.Random.Range(-noise, noise));
		newPos += randomnoise;
		NavMeshHit hit;
		// Searches within 10 units of the jittered point using area mask 1. Only a hit spawns the
		// witch.
		if (UnityEngine.NavMesh.SamplePosition(newPos, out hit, 10f, 1))
		{
			newPos = hit.position;
			newPos.y = Terrain.activeTerrain.SampleHeight(newPos);
			pref = UnityEngine.Object.Instantiate(prefabwitch, newPos, Quaternion.LookRotation(target.position - newPos));
			// LookRotation points the prefab's forward axis at the player. The extra 180 degrees
			// about Y turns it around, so its back axis faces the player.
			pref.rotation = pref.rotation * Quaternion.Euler(0f, 180f, 0f);
			pref.transform.parent = base.transform;
			StartCoroutine(DelayDestroy(pref.gameObject, t));
		}
		else
		{
			((AudioSource)audioplayer.gameObject.GetComponent(typeof(AudioSource))).Play();
		}
		// inmove is set and cleared within this one call, so the witch's lifetime is tracked only
		// by the DelayDestroy coroutine.
		inmove = false;
	}

	public virtual void RestartDelay()
	{
		nexttimebreak = UnityEngine.Random.Range(minap, maxap);
		timetobreak = (int)(Time.time + nexttimebreak);
	}

	public virtual void LevelUp()
	{
		levelhorror++;
	}

	public virtual System.Collections.IEnumerator DelayDestroy(GameObject go, float time)
	{
		yield return new WaitForSeconds(time);
		((AudioSource)audioplayer.gameObject.GetComponent(typeof(AudioSource))).Play();
		// The vanish effect spawns at the pose of go, the witch being destroyed.
		UnityEngine.Object.Instantiate(prefdispear, go.transform.position, go.transform.rotation);
		go.SendMessageUpwards("RestoreCam", 0, SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(go);
	}

	public virtual void Restorelevel(int level)
	{
		levelhorror = level;
	}

	/// <summary>
	/// As a coroutine, this forces one appearance 35 seconds after it starts, apart from the random
	/// schedule.
	/// </summary>
	public virtual System.Collections.IEnumerator Firstappear()
	{
		yield return new WaitForSeconds(35f);
		Approch();
	}

	public virtual void Main()
	{
	}
}
