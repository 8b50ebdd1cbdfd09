/*
 * Flies an object forward at constant speed while it steers toward waypoints found by tag and
 * sorted by name, optionally in reverse. Entering a waypoint trigger moves the index on and wraps
 * it to the start. A trigger named "flyingattack2" can also play an attack animation and damage
 * the player after two seconds. Collisions can kill it, and steering is slowed while a camera can
 * see it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class animalflying : MonoBehaviour {
 
	public float speed= 10f;
	private bool  retargeted  ;
	private bool inattack ;
	private bool dead;
	private Transform tplayer;
    public bool reversearray ;
    public bool haveattack;
    public bool deathoncol;
    public GameObject animalinside;
    public Transform waypoint;
    public string animaction  ;
	public float rotationDamping=6f;
	private float movemulti;
	private bool visibles;
	public GameObject[] waypoints;
	private int WPindexPointer ;
	public bool isdropping ;
    public string itemdroppool;
    public string waytag;

  	void  Start (){
		tplayer  = GameObject.FindWithTag ("Player").transform;
		 
		waypoints = GameObject.FindGameObjectsWithTag(waytag);
		// Sorting by name sets the visiting order, so waypoints must be named in route order. The
		// reversal is applied after sorting.
		System.Array.Sort (waypoints, delegate(GameObject g1,GameObject g2){ 
			return string.Compare(g1.name, g2.name);} );
		
		if(isdropping)InvokeRepeating ("Drop",0,2);
		if ( reversearray ) System.Array.Reverse(waypoints);
	} 
	
 	void  Update (){
		
  		if (!inattack && !dead ) {
			Accell ();
 		 	}
		// While GetTarget has retargeted set, Update leaves its target alone; otherwise the
		// waypoint at the current index is used.
		if (!retargeted) {
	  	    waypoint = waypoints[WPindexPointer].transform;
 		} 
	}
	
	/// <summary>
	/// Chases the given transform for one second, then moves to the next waypoint and hands
	/// steering back to the index.
	/// </summary>
	public IEnumerator  GetTarget ( Transform target   ){ 
		retargeted = true;
		waypoint = target;
		yield return new WaitForSeconds (1); 
		
		WPindexPointer++;
		
		if (WPindexPointer >= waypoints.Length ) {   
			WPindexPointer = 0;
		}
		retargeted = false;
	}
 
  
	
	public void  Drop (){
	}
	
	public void  Accell (){
		  
		if( waypoint )
		{
		var target1 = waypoint.position;
		    var rotation = Quaternion.LookRotation (target1 - transform.position);
		    // movemulti starts at 0, so the object flies straight until a visibility callback sets
		    // it: 0.05 (slow turns) while visible, 1 once unseen.
		    transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotationDamping  * movemulti  );
		}	  
     	 	transform.position += transform.forward * speed * Time.deltaTime;
	}
	
 
	public IEnumerator  OnTriggerEnter ( Collider other  ){
		if (other.transform.tag == waytag && other.transform.name != "flyingattack2") { 
			 
			WPindexPointer++; 
			if (WPindexPointer >= waypoints.Length ) {
				WPindexPointer = 0;
			} 
 		}
		if (other.transform.name == "flyingattack2") {
			
 			
			if ( haveattack   ) {
				 animalinside.GetComponent<Animation>().CrossFade(animaction);
				 inattack = true;	
				// inattack stops Accell during the two-second wait, so the animal holds still
				// while attacking. Damage is always 1, because integer Random.Range(1, 2) excludes
				// 2.
				yield return new WaitForSeconds (2) ;
 					tplayer.SendMessageUpwards ("ApplyDamage", Random.Range (1, 2), SendMessageOptions.DontRequireReceiver);
	 			
			}
			WPindexPointer++;
			
			if (WPindexPointer >= waypoints.Length ) {
				WPindexPointer = 0;
			}
			inattack = false;
		}
	}
  	
	 
	
 	public void  OnCollisionEnter ( Collision collision  ){
		if ( deathoncol ) {
			animalinside.GetComponent<Animation>().CrossFade("death");
			dead = true;
			gameObject.GetComponent<Rigidbody>().useGravity = true;
		}
	}
	
	public void  OnBecameVisible (){
		movemulti  = 0.05f;
		visibles  = true;
	}
	
	/// <summary>
	/// Full steering comes back only if the object is still unseen a second later, so brief
	/// flickers out of view don't change turning.
	/// </summary>
	public IEnumerator  OnBecameInvisible (){
		visibles  = false;
		yield return new WaitForSeconds (1);
		if (!visibles) {
			movemulti  = 1;
		}
	}
}
