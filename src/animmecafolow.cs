/*
 * Drives an Animator from a NavMeshAgent's desired velocity and switches it to attack while the
 * player is in this object's trigger. Each frame while alive and out of contact, Update sets Speed
 * and Direction, and DetectDiretion may raise takepath so Makepath routes the agent to the
 * player's Goodposition point. BeforeShoot and Ragdollon disable the agent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class animmecafolow : MonoBehaviour {
	public Transform target;
	public bool onlyplayer;
	public string othetargettag;

	NavMeshAgent movagent;
	bool iaminside;
	bool indamage;
	bool inwalking;
	bool dead;
	Component animboss;
	float oldrotate;

	public AudioClip soundshoot;
	/// <summary>
	/// Assigned only when onlyplayer is set; Makepath casts it to Goodposition and reads
	/// goodposvecto.
	/// </summary>
	public Component targetgoodpos;
	bool takepath;

	public virtual void  Awake (){
		if (onlyplayer) {
			target = GameObject.FindWithTag ("Player").transform;
			targetgoodpos = (target.GetComponent ("Goodposition"));}
		else
			target = GameObject.FindWithTag (othetargettag).transform;
		movagent = GetComponent<NavMeshAgent>();
		animboss = GetComponent<Animator>();
	}
	
	public virtual void  Update (){
		if (dead == false && iaminside == false) { 
			oldrotate = transform.rotation.y;
			var local_direction = Quaternion.Inverse(transform.rotation) * movagent.desiredVelocity;
 		    // Heading relative to facing, in degrees: a desired velocity straight ahead gives 0,
 		    // straight to the right 90, behind 180.
 		    float angle = Mathf.Atan2(local_direction.x, local_direction.z) * 180/3.14159f;
 		    float speed = movagent.desiredVelocity.magnitude;
   			if (speed > 0) 
   		  	((Animator)animboss).SetFloat("Speed", speed);
    		else 
			((Animator)animboss).SetFloat("Speed", 0.1f);
    		((Animator)animboss).SetFloat("Direction", angle);
			DetectDiretion ();
			if (takepath)
				Makepath ();
		}
		// Checked regardless of dead: the agent stops while the player is in the trigger and
		// resumes otherwise.
		if (iaminside == true)  {
			((Animator)animboss).SetBool("Attack", true);
			Debug.Log ("INNNNN");
			movagent.Stop ();
			}
		 else  {
    		((Animator)animboss).SetBool("Attack", false);
			movagent.Resume ();
	}
	}
	public virtual void  DetectDiretion (){
		var distance = Vector3.Distance(target.position,transform.position);
		// Within 10 units, a dot above 0.7 (target within about 45 degrees of forward) gives speed
		// 6 and a path request unless indamage is set; otherwise 2. Farther away the speed is
		// untouched.
		if (distance < 10) {
            Vector3 targetDir = (target.transform.position - transform.position).normalized;
            float dotAngle = Vector3.Dot(targetDir,transform.forward);
            if (dotAngle > 0.7f && !indamage) {
            	movagent.speed = 6f;
				takepath = true;
			}
			else
				movagent.speed = 2f;
		
		}
	}
	public virtual void  GetTarget (){
		takepath = true;
	}
	public virtual void  Makepath (){
        NavMeshPath path = new NavMeshPath();
        // If no path is found takepath stays true, so Update retries next frame.
        if (movagent.CalculatePath( ((Goodposition)targetgoodpos).goodposvecto, path)==true) {
            movagent.SetPath(path);  
				takepath = false;
		}
	}
	public virtual void  BeforeShoot (){
		(GetComponent(typeof(Rigidbody))as Rigidbody).isKinematic = true;
		dead = true;
		Debug.Log ("before");
		((Behaviour)animboss).enabled = false;
		movagent.enabled = false;
	}

	public virtual void  ApplyDamage (){
		Ragdollon();
	}
	IEnumerator  CoollDamage (){
		indamage = true;
		yield return new WaitForSeconds (4);
		indamage = false;
		}
	public virtual void  Ragdollon (){
		movagent.enabled = false;
 		// GetComponentsInChildren also returns this object's own Rigidbody, so the root is set
 		// back to kinematic after the loop.
 		foreach (Rigidbody rb in GetComponentsInChildren(typeof(Rigidbody))) {  
		(rb.GetComponent(typeof(Rigidbody)) as Rigidbody).isKinematic = false;
    	}
		(GetComponent(typeof(Rigidbody)) as Rigidbody).isKinematic = true;
		(gameObject.GetComponent(typeof(Collider))as Collider).enabled = false;
	}
	public virtual void  Ragdolloff (){
 		foreach (Rigidbody rb in GetComponentsInChildren(typeof(Rigidbody))) {  
		(rb.GetComponent(typeof(Rigidbody)) as Rigidbody).isKinematic = true;
    	}	
	}

	public virtual void  OnTriggerEnter ( Collider c ){
		if (c.CompareTag("Player")) { 
			iaminside = true;
		Debug.Log ("INNNNN");
	}
}
	public virtual void  OnTriggerExit ( Collider c )
	{
		if (c.CompareTag("Player"))
			iaminside = false;
	}
	public virtual void  Main (){
	}
}
