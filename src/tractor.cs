/*
 * Patrols NavMesh waypoints found by tag, sorted by name, starting at the nearest one. Each frame
 * it sends the agent to the current waypoint unless Attack is running. Touching the current
 * waypoint's trigger moves to the next one in name order, wrapping round. If attackplayer is set,
 * it instead makes the player the destination and raises the speed to 5. Touching the Player
 * starts a two-second animation sequence.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class tractor : MonoBehaviour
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
		// With 4 waypoints, index 3 advances to 4 and wraps back to 0.
		WPindexPointer++;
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
		// While inattack is true, Update skips Patroll, so the destination is not refreshed for
		// those two seconds.
		inattack = true;
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).CrossFade("run");
		yield return new WaitForSeconds(2);
		((UnityEngine.Animation)GetComponent(typeof(UnityEngine.Animation))).PlayQueued("run fast");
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
				((UnityEngine.Animation)gameObject.GetComponent(typeof(UnityEngine.Animation))).Play("run fast");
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
