/*
 * Spawns short-lived effect prefabs on the terrain around the Player-tagged object. The first
 * spawn comes 1 or 2 seconds after Start, and each later one comes timeto seconds after the
 * previous. A moving player gets the effect dist units ahead with up to nois units of jitter; a
 * still player gets it on a circle of radius dist. Each instance faces the player, is tilted
 * toward the ground normal below it, and is destroyed after 60 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class florist : MonoBehaviour
{
	public Transform target;

	public Transform[] prefabeffects;

	public Transform pref;

	public int dist;

	public int nois;

	public float timeto;

	private float timetobreak;

	private float nexttimebreak;

	private RaycastHit hit;

	public Quaternion fromRotation;

	private Quaternion toRotation;

	private Vector3 targetNormal;

	private Vector3 pos;

	public virtual void Awake()
	{
		target = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Start()
	{
		// Range on ints gives 1 or 2 here.
		nexttimebreak = UnityEngine.Random.Range(1, 3);
		timetobreak = Time.time + nexttimebreak;
	}

	public virtual void Update()
	{
		if (Time.time > timetobreak)
		{
			Effects(dist, nois, 60f);
		}
	}

	public virtual void Effects(float d, float noise, float t)
	{
		nexttimebreak = timeto;
		timetobreak = Time.time + nexttimebreak;
		int index = UnityEngine.Random.Range(0, prefabeffects.Length);
		// Only the X and Z velocity count. Moving faster than 1 unit per second on either axis
		// chooses the ahead placement, while falling or jumping alone does not.
		if (((Rigidbody)target.gameObject.GetComponent(typeof(Rigidbody))).velocity.x < -1f || ((Rigidbody)target.gameObject.GetComponent(typeof(Rigidbody))).velocity.x > 1f || ((Rigidbody)target.gameObject.GetComponent(typeof(Rigidbody))).velocity.z < -1f || ((Rigidbody)target.gameObject.GetComponent(typeof(Rigidbody))).velocity.z > 1f)
		{
			pos = target.position + target.forward * d;
			Vector3 randomnoise = new Vector3(UnityEngine.Random.Range(-noise, noise), 0f, UnityEngine.Random.Range(-noise, noise));
			pos += randomnoise;
		}
		else
		{
			pos = RandomCircle(target.position, dist);
		}
		// Sets y to the active terrain's height at that XZ point, so the effect sits on the
		// ground.
		pos.y = Terrain.activeTerrain.SampleHeight(pos);
		pref = UnityEngine.Object.Instantiate(prefabeffects[index], pos, Quaternion.LookRotation(target.position - pos));
		if (Physics.Raycast(pref.position, -Vector3.up, out hit))
		{
			targetNormal = hit.normal;
			fromRotation = base.transform.rotation;
			toRotation = Quaternion.FromToRotation(pref.transform.up, hit.normal) * pref.rotation;
			int i = 0;
			if (i <= 1)
			{
				i = (int)(i + Time.deltaTime * 500f);
				pref.transform.rotation = Quaternion.Slerp(fromRotation, toRotation, i);
			}
		}
		StartCoroutine(DelayDestroy(pref.gameObject, t));
	}

	public virtual IEnumerator DelayDestroy(GameObject go, float time)
	{
		yield return new WaitForSeconds(time);
		UnityEngine.Object.Destroy(go);
	}

	/// <summary>
	/// Each call cuts the interval by 0.2 seconds and the distance by 4: from the defaults of 1.6
	/// and 10, two calls give 1.2 and 2.
	/// </summary>
	public virtual void LevelUp()
	{
		timeto -= 0.2f;
		dist -= 4;
	}

	public virtual Vector3 RandomCircle(Vector3 center, float radius)
	{
		// Random.value lies in [0, 1], so the angle spans a full circle. Sine feeds X and cosine
		// feeds Z, so angle 0 places the point radius units along +Z from the center.
		float angle = UnityEngine.Random.value * 360f;
		Vector3 result = default(Vector3);
		result.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
		result.z = center.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
		result.y = center.y;
		return result;
	}

	public virtual void Main()
	{
	}

	public florist()
	{
		dist = 10;
		nois = 1;
		timeto = 1.6f;
	}
}
