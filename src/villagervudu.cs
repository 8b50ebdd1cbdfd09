/*
 * Patrols NavMesh waypoints found by tag, sorted by name, starting at the nearest one. Each frame
 * it sets the agent's destination to the current waypoint unless Attack is running. Touching the
 * current waypoint's trigger moves to the next one with wraparound. If attackplayer is set, it
 * instead targets the player at speed 5 and plays "walk1". Touching the Player plays "salute" and
 * then queues "die" two seconds later.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class villagervudu : MonoBehaviour
{
	public float patrolWaitTime = 1f;
	public GameObject[] patrolWayPoints;
	public string waypointtag;
	bool iaminside;
	public int WPindexPointer;
	public Transform waypoint;
	UnityEngine.NavMeshAgent movagent;
	Transform target;
	bool inattack;
	public bool attackplayer;

	public virtual void Start()
	{
		target = GameObject.FindWithTag("Player").transform;
		((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation))).Play("walk1");
		movagent = GetComponent<UnityEngine.NavMeshAgent>();
		Constructway();
	}

	public virtual void Update()
	{
		if (!(inattack))
		{
			Patroll();
		}
	}

	public virtual void Patroll()
	{
		if (waypoint)
		{
			movagent.SetDestination(waypoint.position);
		}
	}

	public virtual void Constructway()
	{
		patrolWayPoints = GameObject.FindGameObjectsWithTag(waypointtag);
		// Sorting by name makes the patrol order follow object names, not the order the tag search
		// returns.
		Array.Sort(patrolWayPoints, CompareByName);
		// Searchpoint reads patrolWayPoints[0], so at least one object must carry waypointtag.
		WPindexPointer = Searchpoint();
		waypoint = patrolWayPoints[WPindexPointer].transform;
	}

	public virtual void Nextpoint()
	{
		WPindexPointer++;
		// With 3 waypoints, index 2 advances to 3 and wraps back to 0.
		if (WPindexPointer >= patrolWayPoints.Length)
		{
			WPindexPointer = 0;
		}
		waypoint = patrolWayPoints[WPindexPointer].transform;
	}

	public virtual int Searchpoint()
	{
		// The strict less-than keeps the earlier index when two distances tie.
		float nearest = Vector3.Distance(transform.position, patrolWayPoints[0].transform.position);
		int result = 0;
		for (int i = 1; i < patrolWayPoints.Length; i++)
		{
			float distance = Vector3.Distance(transform.position, patrolWayPoints[i].transform.position);
			if (distance < nearest)
			{
				nearest = distance;
				result = i;
			}
		}
		return result;
	}

	public virtual System.Collections.IEnumerator Attack()
	{
		// inattack pauses Patroll for two seconds, so the destination is not refreshed during the
		// salute.
		inattack = true;
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade("salute");
		yield return new WaitForSeconds(2);
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).PlayQueued("die");
		inattack = false;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Matching is by name, so each waypoint needs a distinct name. Once waypoint is the
		// player, this compares against the player's name.
		if (other.transform.name == waypoint.name)
		{
			if (!(attackplayer))
			{
				Nextpoint();
			}
			else
			{
				waypoint = target;
				((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation))).Play("walk1");
				movagent.speed = 5;
			}
		}
		if (other.CompareTag("Player"))
		{
			iaminside = true;
			StartCoroutine_Auto(Attack());
		}
	}

	public virtual void OnTriggerExit(Collider c)
	{
		if (c.CompareTag("Player"))
		{
			iaminside = false;
		}
	}

	public virtual void Main()
	{
	}
	/// <summary>
	/// string.Compare is culture-sensitive text order, so "wp10" sorts before "wp2".
	/// </summary>
	int CompareByName(GameObject g1, GameObject g2)
	{
		return string.Compare(g1.name, g2.name);
	}
}
