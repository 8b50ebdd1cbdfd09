/*
 * Spawns a random effect prefab on the terrain in front of the object tagged Player. The spawn is
 * timed, turned to face the player, and followed by a "Thunder" message sent upward from
 * thundmanager; the copy is destroyed after a delay. Update watches the timer, and Effects resets
 * it to timeto, so the first spawn comes 3 to 5 seconds after Start and later ones come every
 * timeto seconds. LevelUp shortens both the interval and the distance.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class testeffects : MonoBehaviour
{
	public Transform target;
	public Transform[] prefabeffects;
	public Transform pref;
	public int dist = 10;
	public int nois = 1;
	public float timeto = 1.6f;
	float timetobreak;
	float nexttimebreak;
	RaycastHit hit;
	public Quaternion fromRotation;
	Quaternion toRotation;
	Vector3 targetNormal;
	public GameObject thundmanager;

	public virtual void Awake()
	{
		target = GameObject.FindWithTag("Player").transform;

	}

	public virtual void Start()
	{
		// The int overload of Random.Range excludes its maximum, so this gives 3, 4 or 5.
		nexttimebreak = UnityEngine.Random.Range(3, 6);
		timetobreak = Time.time + nexttimebreak;
	}

	public virtual void Update()
	{
		if (Time.time > timetobreak)
		{
			Effects(dist, nois, 10);
		}
	}

	public virtual void Effects(float d, float noise, float t)
	{
		nexttimebreak = timeto;
		timetobreak = Time.time + nexttimebreak;
		// With dist 10 and nois 1, the point is 10 units ahead of the player, shifted by up to 1
		// unit on x and z, and then dropped to the terrain height.
		Vector3 position = target.position + target.forward * d;
		Vector3 randomnoise = new Vector3(UnityEngine.Random.Range(-noise, noise), 0, UnityEngine.Random.Range(-noise, noise));
		position += randomnoise;
		int index = UnityEngine.Random.Range(0, prefabeffects.Length);
		position.y = Terrain.activeTerrain.SampleHeight(position);
		pref = UnityEngine.Object.Instantiate(prefabeffects[index], position, Quaternion.LookRotation(target.position - position));
		thundmanager.SendMessageUpwards("Thunder", 10, SendMessageOptions.DontRequireReceiver);
		// Casts down from the spawned effect so that its up axis can be tilted toward the surface
		// normal below it.
		if (Physics.Raycast(pref.position, -Vector3.up, out hit))
		{
			targetNormal = hit.normal;
			fromRotation = transform.rotation;
			toRotation = Quaternion.FromToRotation(pref.transform.up, hit.normal) * pref.rotation;
			int i = 0;
			if (i <= 1)
			{
				i = (int)(i + Time.deltaTime * 500);
				pref.transform.rotation = Quaternion.Slerp(fromRotation, toRotation, i);
			}
		}
		// Update passes t as 10, so each effect lives ten seconds.
		StartCoroutine_Auto(DelayDestroy(pref.gameObject, t));
	}

	public virtual System.Collections.IEnumerator DelayDestroy(GameObject go, float time)
	{
		yield return new WaitForSeconds(time);
		UnityEngine.Object.Destroy(go);
		yield break;
	}

	public virtual void LevelUp()
	{
		// Each call subtracts 0.2 s and 4 units, and nothing here keeps either value positive.
		timeto -= 0.2f;
		dist -= 4;
	}

	public virtual void Main()
	{
	}
}
