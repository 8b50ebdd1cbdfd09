/*
 * Plays a one-shot bear attack: enabling it hurts the player, tells nearby colliders to run, and
 * starts and queues a roar, two claw attacks and a return to four legs. Update starts a delayed
 * hit for each claw clip when it plays, and once 2LegsTo4Legs begins the object spawns effecttoend
 * and destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class bearanim : MonoBehaviour {
	
	public Transform target;
	public int damage = 30;
	bool retargeted;
	bool indamagel;
	bool indamager;
	
	NavMeshAgent movagent;
	bool iaminside;
	bool ihaveapath;
	bool intest;
	public	Transform effecttoend;
	public AudioClip Musics;
	public virtual void  OnEnable (){
		this.target = GameObject.FindWithTag ("Player").transform;
		(gameObject.GetComponent("AudioSource")as AudioSource).PlayOneShot(	Musics, (1));
		// With the default damage of 30 the Random.Range bounds are 35 and 25.
		target.SendMessageUpwards ("ApplyDamage", UnityEngine.Random.Range(this.damage+5,this.damage-5),SendMessageOptions.DontRequireReceiver);
		(gameObject.GetComponent("Animation") as Animation)["2LegsRoar"].speed = 1.5f;
		(gameObject.GetComponent("Animation") as Animation)["2LegsClawsAttackR"].speed = 2f;
		(gameObject.GetComponent("Animation") as Animation)["2LegsClawsAttackL"].speed = 2f;
		movagent = GetComponent<NavMeshAgent>();
		movagent.Stop ();
		// Every collider within 50 units, which can include this object's own, gets Run;
		// DontRequireReceiver lets objects without a handler ignore it.
		Collider[] stuffInRange = Physics.OverlapSphere(transform.position,50);
		for (var i = 0;i < stuffInRange.Length;i++)
			{
			stuffInRange[i].SendMessageUpwards ("Run",0,SendMessageOptions.DontRequireReceiver);
			}
		(GetComponent("Animation") as Animation).PlayQueued ("4LegsTo2Legs");
		(gameObject.GetComponent("Animation") as Animation).Play ("2LegsRoar");
		(GetComponent("Animation") as Animation).PlayQueued ("2LegsClawsAttackL");
		(GetComponent("Animation") as Animation).PlayQueued ("2LegsClawsAttackR");
		(GetComponent("Animation") as Animation).PlayQueued ("2LegsTo4Legs");
		}
	
	// Update is called once per frame
	public virtual void  Update (){

		
		// retargeted makes the end sequence run once.
		if ((GetComponent("Animation") as Animation).IsPlaying ("2LegsTo4Legs")  && !retargeted){
			retargeted = true;
			Destroyanddis();
		}
		// Each flag is set by its coroutine and nothing here clears it, so each claw gets at most
		// one damage check per component lifetime.
		if ((GetComponent("Animation") as Animation).IsPlaying ("2LegsClawsAttackL") && !indamagel)
			StartCoroutine(	damagel ());

		if ((GetComponent("Animation") as Animation).IsPlaying ("2LegsClawsAttackR")&& !indamager)
			StartCoroutine(	damager ());

	}
	public virtual IEnumerator  damagel (){
		indamagel = true;
		// AnimationState.length ignores speed, so with the speed of 2 from OnEnable half the
		// length is about the clip's whole playback: a 1 s clip plays in 0.5 s and the check comes
		// after 0.5 s.
		yield return new WaitForSeconds (((gameObject.GetComponent("Animation") as Animation)["2LegsClawsAttackL"].length)*.5f);
		if (iaminside == true)
		target.SendMessageUpwards ("ApplyDamage", UnityEngine.Random.Range(this.damage+10,this.damage-10),SendMessageOptions.DontRequireReceiver);
	}
	public virtual IEnumerator  damager (){
		indamager = true;
		yield return new WaitForSeconds (((gameObject.GetComponent("Animation") as Animation)["2LegsClawsAttackR"].length)*.5f);
		if (iaminside == true)
		target.SendMessageUpwards ("ApplyDamage", UnityEngine.Random.Range(this.damage+10,this.damage-10),SendMessageOptions.DontRequireReceiver);
	}
	public virtual void  OnTriggerEnter ( Collider c ){
		if (c.CompareTag("Player"))
			iaminside = true;
		}
	public virtual void  OnTriggerExit ( Collider c )
	{
		if (c.CompareTag("Player"))
			iaminside = false;
	}
	public virtual void  CrossEffect (){
		Destroyanddis ();
		}
	public virtual void  Destroyanddis (){
		Instantiate(effecttoend,transform.position, Quaternion.LookRotation(target.position - transform.position));
		Destroy (gameObject);
		}
	public virtual void  Main (){
	}
}
