/*
 * Chases a target across the NavMesh: either the Player, whose "Goodposition" component supplies
 * the path goal, or an object tagged othetargettag. Takepath flags a path recalculation every
 * three seconds, and Randomspeed picks a new run speed on a fixed random period. Update keeps the
 * villager on the terrain. Unless a CrossEffect freeze is active, it also runs Check, plays the
 * walk animations and starts Damage while the player is inside the trigger. CrossEffect slows time
 * briefly and freezes the villager for timefield seconds.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections.Generic;

[Serializable]
public class villager : MonoBehaviour
{
	public Transform target;
	public bool onlyplayer;
	public string othetargettag;
	UnityEngine.NavMeshAgent movagent;
	bool iaminside;
	bool indamage;
	bool inwalking;
	public Transform gorepos;
	public Transform gorepos2;
	public Transform goreeffect;
	public Transform goreeffect2;
	Transform prefgore;
	Transform prefgore2;
	bool crosseffect;
	bool takepath;
	bool onbrake;
	float runspeed;
	public GameObject crossfield;
	public AudioClip soundshoot;
	public int timefield = 30;
	public UnityEngine.Component targetgoodpos;
	public string animbase;
	public string animattack;
	public string animblend;

	public virtual void Awake()
	{
		if (onlyplayer)
		{
			target = GameObject.FindWithTag("Player").transform;
			// targetgoodpos is assigned only in this branch, and Update reads it for the path, so
			// otherwise it keeps its inspector value.
			targetgoodpos = target.GetComponent("Goodposition");
		}
		else
		{
			target = GameObject.FindWithTag(othetargettag).transform;
		}
		movagent = GetComponent<UnityEngine.NavMeshAgent>();
	}

	public virtual void Start()
	{
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade(animbase);
		// interval is drawn once, from 8 to 14, so each villager keeps a single repeat period.
		// runspeed stays 0 until Randomspeed first runs after one second.
		int interval = UnityEngine.Random.Range(8, 15);
		InvokeRepeating("Randomspeed", 1, interval);
		InvokeRepeating("Takepath", 1, 3);
	}

	public virtual void Update()
	{
		float y = Terrain.activeTerrain.SampleHeight(transform.position);
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
		if (!(crosseffect))
		{
			if (takepath)
			{
				UnityEngine.NavMeshPath navMeshPath = new UnityEngine.NavMeshPath();
				// The path is applied and the flag cleared only when CalculatePath succeeds, so a
				// failed attempt is retried on the next frame.
				if (movagent.CalculatePath((Vector3)UnityRuntimeServices.GetProperty(targetgoodpos, "goodposvecto"), navMeshPath))
				{
					movagent.SetPath(navMeshPath);
					takepath = false;
				}
			}
			Check();
			// indamage blocks a new Damage coroutine while one runs, so the player takes one hit
			// per attack cycle.
			if (!(indamage))
			{
				Walking();
				if (iaminside)
				{
					StartCoroutine_Auto(Damage());
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator Field()
	{
		((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation)))[animbase].speed = 0.1f;
		movagent.Stop();
		crossfield.SetActive(true);
		yield return new WaitForSeconds(timefield);
		crossfield.SetActive(false);
		((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation)))[animbase].speed = 1;
		crosseffect = false;
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).Play();
	}

	public virtual System.Collections.IEnumerator Damage()
	{
		movagent.Stop();
		// Zeroing the velocity stops the agent on the spot instead of letting it coast.
		movagent.velocity = movagent.velocity * 0;
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade(animattack);
		indamage = true;
		prefgore = UnityEngine.Object.Instantiate(goreeffect, gorepos.position, gorepos.rotation);
		prefgore.transform.parent = gorepos.transform;
		yield return new WaitForSeconds(0.2f);
		prefgore2 = UnityEngine.Object.Instantiate(goreeffect2, gorepos2.position, gorepos2.rotation);
		prefgore2.transform.parent = gorepos2.transform;
		// ApplyDamage with 15 is sent halfway through the attack clip. With a 1 s clip, the hit
		// comes 0.7 s after the start and movement resumes 0.2 s later.
		yield return new WaitForSeconds(((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation)))[animattack].length / 2);
		target.SendMessageUpwards("ApplyDamage", 15, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		indamage = false;
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade(animbase);
	}

	public virtual void Walking()
	{
		inwalking = true;
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade(animbase);
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).Blend(animblend, 0.5f, 0.5f);
		inwalking = false;
	}

	public virtual void Check()
	{
		// With no path the agent stops and idles. Resume restarts it once a path exists and no
		// attack runs.
		if (!(movagent.hasPath))
		{
			movagent.Stop();
			((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade("idle");
		}
		else if (!(indamage))
		{
			movagent.Resume();
		}
		float distance = Vector3.Distance(target.position, transform.position);
		// Beyond 30 units the agent runs at speed 30 to catch up. onbrake remembers this, so the
		// first frame back within range zeroes the velocity as the speed drops to runspeed.
		if (distance > 30)
		{
			movagent.speed = 30;
			onbrake = true;
		}
		else
		{
			movagent.speed = runspeed;
			if (onbrake)
			{
				movagent.velocity = movagent.velocity * 0;
				onbrake = false;
			}
		}
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag("Player"))
		{
			iaminside = true;
		}
	}

	public virtual void OnTriggerExit(Collider c)
	{
		if (c.CompareTag("Player"))
		{
			iaminside = false;
		}
	}

	public virtual void ApplyDamage()
	{
	}

	public virtual void CrossEffect()
	{
		crosseffect = true;
		// Slowmo and Field run side by side; Field holds the freeze while Slowmo restores time
		// scale.
		StartCoroutine_Auto(Slowmo());
		StartCoroutine_Auto(Field());
	}

	public virtual System.Collections.IEnumerator Slowmo()
	{
		// WaitForSeconds counts scaled time, so at 0.4 the half second lasts about 1.25 real
		// seconds.
		Time.timeScale = 0.4f;
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 1f;
	}

	public virtual void Randomspeed()
	{
		// The int Random.Range gives 1 to 4.
		runspeed = UnityEngine.Random.Range(1, 5);
		Debug.Log(RuntimeServices.op_Addition("vitesse", runspeed));
	}

	public virtual void Takepath()
	{
		takepath = true;
	}

	public virtual void Main()
	{
	}
}
