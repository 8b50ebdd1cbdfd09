/*
 * Drives a nav-mesh creature that wanders, flees from the Player-tagged object or, in horror mode,
 * chases and attacks it, and finally explodes. Update pins it to terrain height and steers the
 * agent to ciblepos. It picks a new random destination when the delay expires or, while wandering,
 * when it comes within lowdist. After enough wanders in horror mode it switches to chasing the
 * player. It explodes about 50 seconds after Start, on reaching an off-mesh link, or two seconds
 * after ApplyDamage.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class flyinganimals : MonoBehaviour
{
	public Vector3 basepos;

	public Vector3 ciblepos;

	public string animbase;

	public string animaction;

	public Transform target;

	private NavMeshAgent movagent;

	private int timetobreak;

	private int timetodestroy;

	private int nexttimebreak;

	private bool inaction;

	private bool inmoving;

	private bool intargeting;

	private bool folowplayer;

	private bool isdead;

	private bool onstart;

	public bool beyondplayer;

	private bool onetime;

	public int moveradius;

	public float walkspeed;

	public float runspeed;

	public GameObject mrend;

	public Material horrormat;

	public bool modehorror;

	public bool cibleplayer;

	public float lowdist;

	public int cicletoreturnplayer;

	public int damage;

	public Transform prefabexplo;

	public AudioClip soundhorror;

	private int compteur;

	public virtual void Start()
	{
		timetodestroy = (int)(Time.time + 50f);
		if (modehorror)
		{
			Horror();
		}
		basepos = base.transform.position;
		target = GameObject.FindWithTag("Player").transform;
		ciblepos = target.position;
		movagent = GetComponent<NavMeshAgent>();
		RandomMove();
		RestartDelay();
	}

	public virtual void Update()
	{
		// Writing the terrain height into the position each frame overrides the height the agent
		// would set.
		float height = Terrain.activeTerrain.SampleHeight(base.transform.position);
		Vector3 position = base.transform.position;
		position.y = height;
		base.transform.position = position;
		if (!isdead)
		{
			if (cibleplayer)
			{
				ciblepos = target.position;
			}
			movagent.SetDestination(ciblepos);
			if (movagent.isOnOffMeshLink)
			{
				Explose();
			}
			// Idle plays only when there is no path while wandering; when chasing, the current
			// animation stays on.
			if (!movagent.hasPath && !cibleplayer)
			{
				Idle();
			}
			// While chasing, only the timer can trigger a new decision, because the distance test
			// needs !cibleplayer. compteur counts successful RandomMove calls, the one in Start
			// included. With the default of 3, the decision after the third move resets the count
			// and restarts the delay instead of moving; in horror mode it also turns on chasing.
			if (!isdead && (Time.time > timetobreak || movagent.remainingDistance <= lowdist && !cibleplayer))
			{
				if (compteur < cicletoreturnplayer)
				{
					RandomMove();
				}
				else
				{
					if (modehorror)
					{
						cibleplayer = true;
					}
					compteur = 0;
					RestartDelay();
				}
			}
		}
		if (Time.time > timetodestroy && !isdead)
		{
			Explose();
		}
	}

	public virtual void Idle()
	{
		((Animation)GetComponent(typeof(Animation))).CrossFade(animbase);
	}

	public virtual void Run()
	{
		movagent.speed = runspeed;
		((Animation)GetComponent(typeof(Animation))).CrossFade("run");
	}

	public virtual void Walk()
	{
		movagent.speed = walkspeed;
		((Animation)GetComponent(typeof(Animation))).CrossFade("walk");
	}

	public virtual void ChooseMove()
	{
		movagent.velocity *= 0f;
		// Range on ints gives 0, 1 or 2, and only 2 leads to Run, so about one choice in three
		// runs.
		int choice = UnityEngine.Random.Range(0, 3);
		if (choice > 1)
		{
			Run();
		}
		else
		{
			Walk();
		}
	}

	public virtual void Horror()
	{
		((Renderer)mrend.GetComponent(typeof(Renderer))).material = horrormat;
		modehorror = true;
		// Horror mode gives up wandering after a single move and counts a destination as reached
		// within 0.5 units.
		cicletoreturnplayer = 1;
		lowdist = 0.5f;
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).clip = soundhorror;
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).Play();
	}

	public virtual void RandomMove()
	{
		float angle = UnityEngine.Random.value * 360f;
		Vector3 result = default(Vector3);
		result.x = transform.position.x + moveradius * Mathf.Sin(angle * Mathf.Deg2Rad);
		result.z = transform.position.z + moveradius * Mathf.Cos(angle * Mathf.Deg2Rad);
		// y comes from the terrain at this XZ point, and the nav mesh sample then searches 10
		// units around it.
		result.y = Terrain.activeTerrain.SampleHeight(result);
		NavMeshHit hit;
		if (UnityEngine.NavMesh.SamplePosition(result, out hit, 10f, 1))
		{
			NavMeshPath navMeshPath = new NavMeshPath();
			if (movagent.CalculatePath(hit.position, navMeshPath))
			{
				movagent.SetPath(navMeshPath);
				ciblepos = hit.position;
				compteur++;
				RestartDelay();
				if (!modehorror)
				{
					ChooseMove();
				}
				else
				{
					Run();
				}
			}
			else
			{
				// A failed path sets the deadline to now, so the next Update tries another random
				// point.
				timetobreak = (int)Time.time;
			}
		}
		else
		{
			// The same retry applies when no nav mesh lies within 10 units.
			timetobreak = (int)Time.time;
		}
	}

	public virtual void RestartDelay()
	{
		// Range on ints gives 10 to 59 seconds.
		nexttimebreak = UnityEngine.Random.Range(10, 60);
		timetobreak = (int)(Time.time + nexttimebreak);
	}

	public virtual IEnumerator Attack()
	{
		if (!isdead)
		{
			movagent.Stop();
			((Animation)gameObject.GetComponent(typeof(Animation))).Play(animaction);
			target.SendMessageUpwards("ApplyDamage", UnityEngine.Random.Range(damage + 3, damage - 3), SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(2f);
			// isdead is checked again after the wait because ApplyDamage or Explose may have run
			// in the meantime.
			if (!isdead)
			{
				// After an attack the creature drops the chase and runs to a new random point
				// until the decision cycle turns chasing back on.
				cibleplayer = false;
				RandomMove();
				Run();
				movagent.Resume();
			}
		}
	}

	public virtual void Explose()
	{
		isdead = true;
		UnityEngine.Object.Instantiate(prefabexplo, base.transform.position, Quaternion.LookRotation(target.position - base.transform.position));
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual IEnumerator ApplyDamage()
	{
		if (!isdead)
		{
			isdead = true;
			((Animation)gameObject.GetComponent(typeof(Animation))).Play("death");
			// Range on ints excludes its upper bound. A walking creature's velocity is scaled per
			// axis by a factor from -2 to 1, while a running one gets -1 or 0, so it either
			// reverses or stops on that axis.
			if (movagent.speed == walkspeed)
			{
				movagent.velocity = new Vector3(movagent.velocity.x * UnityEngine.Random.Range(-2, 2), movagent.velocity.y * UnityEngine.Random.Range(-2, 2), movagent.velocity.z * UnityEngine.Random.Range(-2, 2));
			}
			else
			{
				movagent.velocity = new Vector3(movagent.velocity.x * UnityEngine.Random.Range(-1, 1), movagent.velocity.y * UnityEngine.Random.Range(-1, 1), movagent.velocity.z * UnityEngine.Random.Range(-1, 1));
			}
			yield return new WaitForSeconds(2f);
			movagent.Stop();
			Explose();
		}
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		// Contact after death is ignored; otherwise a normal creature flees and a horror one
		// attacks.
		if (c.CompareTag("Player") && !isdead)
		{
			if (!modehorror)
			{
				RandomMove();
				Run();
			}
			else
			{
				StartCoroutine(Attack());
			}
		}
	}

	public virtual void OnTriggerExit(Collider c)
	{
		if (c.CompareTag("Player"))
		{
		}
	}

	public virtual void Main()
	{
	}

	public flyinganimals()
	{
		moveradius = 50;
		lowdist = 3f;
		cicletoreturnplayer = 3;
		damage = 5;
	}
}
