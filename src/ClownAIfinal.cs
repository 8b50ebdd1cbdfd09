/*
 * Drives a chasing enemy with root motion and an Animator. On the first frame that finds a valid
 * NavMesh point ahead of the target, it teleports there. Every frame after that it paths to the
 * target, toggles the "Rapproch" animation by distance, and attacks while the player is in its
 * trigger. After the first attack, a repeating timer randomizes the approach distance.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ClownAIfinal : MonoBehaviour
{
	public Transform target;
	private NavMeshAgent movagent;
	private bool iaminside;
	private bool indamage;
	private bool firstshoot;
	private bool first;
	private int limit;
	private Component animboss;
	public AudioClip soundshoot;
	public Rigidbody rb;

	public void Start()
	{
		this.limit = 2;
		this.movagent = GetComponent<NavMeshAgent>();
		this.animboss = GetComponent<Animator>();
		// Randlim first runs after 10 seconds and then every 30 seconds.
		InvokeRepeating("Randlim", 10, 30);
	}

	public void Update()
	{
		if (!this.first)
		{
			// The spawn point is 50 units in front of the target and is snapped to the NavMesh
			// within 40 units, using area mask 1. If no point is found, the search repeats on
			// later frames.
			Vector3 spawnpos = target.position + target.forward * 50;
			NavMeshHit hit;
			if (NavMesh.SamplePosition(spawnpos, out hit, 40, 1))
			{
				this.first = true;
				spawnpos = hit.position;
				spawnpos.y = Terrain.activeTerrain.SampleHeight(spawnpos);
				transform.position = spawnpos;
			}
		}
		this.movagent.SetDestination(target.position);
		Check();
		if (this.iaminside && !this.indamage) StartCoroutine(Damage());
	}

	public void OnAnimatorMove()
	{
		// The agent velocity is taken from the animation's root motion (deltaPosition divided by
		// deltaTime), so the movement follows the animation.
		movagent.velocity = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.animboss, "deltaPosition"), Time.deltaTime);
		if (this.movagent.desiredVelocity != Vector3.zero)
		{
			Quaternion rotation = Quaternion.LookRotation(this.movagent.desiredVelocity);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, this.movagent.angularSpeed * Time.deltaTime);
		}
	}

	public IEnumerator Damage()
	{
		// Setting firstshoot lets Randlim start changing the limit.
		this.firstshoot = true;
		UnityRuntimeServices.Invoke(animboss, "SetBool", new object[]{"Attack", true}, typeof(MonoBehaviour));
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(this.soundshoot, 1);
		// indamage stops Update from starting another attack until the 2 second wait ends.
		this.indamage = true;
		rb.AddForce(new Vector3(0, 1, -1) * 300);
		// The target receives 25 damage through ApplyDamage. No error is raised if nothing handles
		// it.
		target.SendMessageUpwards("ApplyDamage", 25, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(2);
		UnityRuntimeServices.Invoke(animboss, "SetBool", new object[]{"Attack", false}, typeof(MonoBehaviour));
		this.indamage = false;
	}

	public void Randlim()
	{
		if (this.firstshoot)
		{
			// The integer Range excludes its maximum, so the limit becomes 4 to 11.
			this.limit = UnityEngine.Random.Range(4, 12);
			UnityEngine.Debug.Log("change clown");
		}
	}

	public void Check()
	{
		if (!movagent.hasPath) movagent.Stop();
		else movagent.Resume();
		float distance = Vector3.Distance(target.position, transform.position);
		// With the initial limit of 2, Rapproch stays true until the player is within 2 units.
		if (distance > this.limit) UnityRuntimeServices.Invoke(animboss, "SetBool", new object[]{"Rapproch", true}, typeof(MonoBehaviour));
		else UnityRuntimeServices.Invoke(animboss, "SetBool", new object[]{"Rapproch", false}, typeof(MonoBehaviour));
	}

	public void OnTriggerEnter (Collider c)
	{
		if (c.CompareTag("Player")) this.iaminside = true;
	}

	public void OnTriggerExit (Collider c)
	{
		if (c.CompareTag("Player")) this.iaminside = false;
	}

	public void Main()
	{
	}
}
