/*
 * Patrols tagged waypoints with a NavMeshAgent and attacks the player on contact. The waypoints
 * are gathered by tag and sorted by name. The agent starts at the nearest waypoint and moves to
 * the next in sorted order, wrapping around, each time it enters the current waypoint's trigger.
 * Contact with the player applies 20 damage and pauses patrolling for 2 seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class cavalier : MonoBehaviour
{


	public float patrolWaitTime;
	public GameObject[] patrolWayPoints;
	public string waypointtag;
	private bool iaminside;

	public int WPindexPointer;

	public Transform waypoint;
	private NavMeshAgent movagent;
	private Transform target;
	private bool inattack;
	public bool attackplayer;
	private bool crosseffect;
	public GameObject crossfield;

	public virtual  void  Start ()
	{
		target = GameObject.FindWithTag("Player").transform;
		movagent = GetComponent<NavMeshAgent> ();

		Constructway ();


	}


	public virtual  void  Update ()
	{
		// Sets the height to the terrain surface every frame, so the object follows the ground
		// regardless of the agent's own height.
		float sampY = Terrain.activeTerrain.SampleHeight (transform.position);
		Vector3 pos = transform.position;
		pos.y = sampY;
		transform.position = pos;
		if (!inattack) {
			Patroll ();
		}


	}



	public virtual  void  Patroll ()
	{
		if (!(crosseffect)) {
			if (movagent.isOnOffMeshLink) {
				((Animation)gameObject.GetComponent (typeof(Animation))).CrossFade ("jump_only");
				((Animation)gameObject.GetComponent (typeof(Animation))).PlayQueued ("run");
 
			}
		} else {
			// When crosseffect is set, stops the agent and shows crossfield instead of playing the
			// jump animations.
			movagent.Stop ();
			crossfield.SetActive (true);
		}
	}

	public virtual  void  Constructway ()
	{
		patrolWayPoints = GameObject.FindGameObjectsWithTag (waypointtag);
		// Sorting by name fixes the patrol order. Because this is a string comparison, WP10 sorts
		// between WP1 and WP2.
		System.Array.Sort (patrolWayPoints, delegate(GameObject g1, GameObject g2) {
			return String.Compare (g1.name, g2.name);
		});	
		WPindexPointer = Searchpoint ();
		waypoint = patrolWayPoints [WPindexPointer].transform;	
		if (waypoint) {
			movagent.SetDestination (waypoint.position);
		}
		
		
	}
	public virtual  void  Nextpoint ()
	{
	
		// Wraps back to the first waypoint. With 4 waypoints, index 3 goes to 0.
		WPindexPointer = (WPindexPointer + 1);
		if (WPindexPointer >= patrolWayPoints.Length) {
			WPindexPointer = 0;
		}
		waypoint = patrolWayPoints [WPindexPointer].transform;
		if (waypoint) {
			movagent.SetDestination (waypoint.position);
		}
	} 


	/// <summary>
	/// Scans linearly for the nearest waypoint. On a tie the earlier index is kept, and at least
	/// one waypoint must exist.
	/// </summary>
	public virtual  int Searchpoint ()
	{
		float neardest = Vector3.Distance (transform.position, (patrolWayPoints [0].transform.position));
		int pointindex = 0;
		for (int i = 1; i < patrolWayPoints.Length; i++) {
			float distwaypoint = Vector3.Distance (transform.position, (patrolWayPoints [i].transform.position));
			if (distwaypoint < neardest) {
				neardest = distwaypoint;
				pointindex = i;
				
			}
			
		}
		return pointindex;
	}
	public virtual  IEnumerator  Attack ()
	{
		inattack = true;
		((Animation)gameObject.GetComponent (typeof(Animation))).CrossFade ("run");
	  
	  
		target.SendMessageUpwards ("ApplyDamage", 20, SendMessageOptions.DontRequireReceiver);

		yield return new  WaitForSeconds (2);
		inattack = false;
	
	
	}




	public virtual  void  OnTriggerEnter ( Collider other  )
	{
		// Compares names only, so any trigger named like the current waypoint advances the patrol.
		// While attackplayer is true, the patrol does not advance.
		if (other.transform.name == waypoint.name) {
			if (!attackplayer) {
				Nextpoint ();
			}
		}
		if ((other.CompareTag("Player"))) {
			iaminside = true;
			StartCoroutine (Attack ());
		}
	}

	public virtual  void  OnTriggerExit ( Collider c  )
	{
		if ((c.CompareTag("Player"))) {
			iaminside = false;
		}

	}






	public virtual  void  ApplyDamage ()
	{
		
	}

	public virtual  void  CrossEffect ()
	{
		
		}

	public virtual  void  Main ()
	{
	}

	public cavalier() {
		patrolWaitTime = 1f;
	}
}
