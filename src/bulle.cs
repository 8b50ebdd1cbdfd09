/*
 * Controls an enemy body that turns toward the player and is shoved at them with a physics force
 * every 30 seconds, starting 10 seconds after Start. Touching the player applies damage and shows
 * hands, which are hidden 3 seconds after the player leaves.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class bulle : MonoBehaviour
{


	public Transform prefimpact;
	public GameObject hands;
	public Transform target;
	public int damage;
	public bool onlyone;
	private bool haveyet;

	public virtual  void  Start ()
	{

		target = GameObject.FindWithTag("Player").transform;
		InvokeRepeating ("Approch", 10, 30);



	}


	public virtual  void  Update ()
	{


	}



	public virtual  void  Approch ()
	{
		Quaternion wantedRotation = Quaternion.LookRotation (target.position - transform.position);
		transform.rotation = wantedRotation;
		((Rigidbody)gameObject.GetComponent (typeof(Rigidbody))).AddForce (transform.forward * 10000);
	}
	public virtual  IEnumerator  Desactdelay ()
	{
		yield return new  WaitForSeconds (3);
		hands.SetActive (false);
	}

	public virtual  void  OnTriggerEnter ( Collider c  )
	{
		if ((c.CompareTag("Player"))) {
			target.SendMessageUpwards ("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			// Cancels a pending Desactdelay, so re-entering within 3 seconds keeps the hands
			// visible.
			StopAllCoroutines ();
			hands.SetActive (true);
		}
	}

	public virtual  void  OnTriggerExit ( Collider c  )
	{
		if ((c.CompareTag("Player"))) {
			StartCoroutine (Desactdelay ());

		}
	}



	public virtual  void  Main ()
	{
	}

	public bulle() {
		damage = 5;
	}
}
