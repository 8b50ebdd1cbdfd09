/*
 * Keeps the object facing the tagged Player. While the player is inside its trigger, it runs a
 * one-time swap from one bear object to another. The trigger callbacks set iaminside, Update polls
 * it, and the init flag makes sure the coroutine starts once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Beartransform : MonoBehaviour
{
	public Vector3 newScale;
	public float speed;
	public GameObject initialbear;
	public GameObject finalbear;
	private bool init;
	private bool iaminside;
	private Transform target;
	public Transform effect1;
	public Transform effect1pos;
	private NavMeshAgent movagent;

	public Beartransform()
	{
		this.newScale = new Vector3(1, 1, 5);
		this.speed = 1;
	}

	public void Start()
	{
		this.target = GameObject.FindWithTag("Player").transform;
		this.movagent = GetComponent<NavMeshAgent>();
	}

	public void Update()
	{
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
		// The coroutine sets init as its first step, so later frames skip this call even before
		// the 0.2 second wait ends.
		if (this.iaminside && !this.init) StartCoroutine(transformbear());
	}

	public IEnumerator transformbear()
	{
		this.init = true;
		// The effect is spawned at effect1pos and aimed at the player's current position.
		GameObject.Instantiate(effect1, effect1pos.position, Quaternion.LookRotation(this.target.position - effect1pos.position));
		yield return new WaitForSeconds(0.2f);
		// finalbear is unparented before initialbear is destroyed. If it was a child of
		// initialbear, it would otherwise be destroyed too.
		this.finalbear.transform.parent = null;
		GameObject.Destroy(this.initialbear);
		this.finalbear.SetActive(true);
	}

	public void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag("Player")) this.iaminside = true;
	}

	public void OnTriggerExit(Collider c)
	{
		if (c.CompareTag("Player")) this.iaminside = false;
	}

	public void Main()
	{
	}
}
