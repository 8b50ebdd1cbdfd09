// Part of the plain stand-in of the Unity engine API (not the engine): navigation. The walkable
// area is a rectangle that the host gives, at the terrain's height; a path is the straight line
// across it, and an agent walks it at its speed. The scripts name these types both as
// UnityEngine.X and under UnityEngine.AI: the legacy names at the end are the same types.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public class NavMeshPath
	{
		internal Vector3[] points = new Vector3[0];
	}

	public class NavMesh
	{
		static float minX, minZ, maxX, maxZ;
		static bool any;

		// The host's walkable rectangle; an empty one walks nowhere.
		public static void SetWalkableArea(float fromX, float fromZ, float toX, float toZ)
		{
			minX = fromX; minZ = fromZ; maxX = toX; maxZ = toZ;
			any = toX > fromX && toZ > fromZ;
		}

		internal static bool Contains(Vector3 p)
		{
			return any && p.x >= minX && p.x <= maxX && p.z >= minZ && p.z <= maxZ;
		}

		internal static Vector3 Ground(float x, float z)
		{
			return new Vector3(x, Terrain.activeTerrain != null ? Terrain.activeTerrain.SampleHeight(new Vector3(x, 0, z)) : 0, z);
		}

		// The nearest walkable point, when it lies within maxDistance.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = default(NavMeshHit);
			if (!any || (areaMask & 1) == 0) return false;
			Vector3 p = Ground(Mathf.Clamp(sourcePosition.x, minX, maxX), Mathf.Clamp(sourcePosition.z, minZ, maxZ));
			float d = Vector3.Distance(p, sourcePosition);
			if (d > maxDistance) return false;
			hit.position = p;
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120;
		public bool isStopped;
		public bool updateRotation = true;
		Vector3 setVelocity;
		NavMeshPath path;

		public bool hasPath { get { return path != null; } }
		public bool isOnOffMeshLink { get { return false; } }
		public Vector3 destination { get { return path != null ? path.points[path.points.Length - 1] : transform.position; } }

		public float remainingDistance
		{
			get
			{
				if (path == null) return 0;
				Vector3 d = destination - transform.position;
				d.y = 0;
				return d.magnitude;
			}
		}

		public Vector3 desiredVelocity
		{
			get
			{
				if (path == null || !enabled) return Vector3.zero;
				Vector3 d = destination - transform.position;
				d.y = 0;
				return d.sqrMagnitude < 1e-8f ? Vector3.zero : d.normalized * speed;
			}
		}

		public Vector3 velocity
		{
			get { return path == null || isStopped || !enabled ? setVelocity : desiredVelocity; }
			set { setVelocity = value; }
		}

		bool Usable(string call)
		{
			if (enabled && gameObject.activeInHierarchy && NavMesh.Contains(transform.position)) return true;
			Debug.LogError("\"" + call + "\" can only be called on an active agent that has been placed on a NavMesh.");
			return false;
		}

		// False when the target is off the walkable area.
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p)
		{
			if (!Usable("CalculatePath") || !NavMesh.Contains(targetPosition)) return false;
			p.points = new[] { transform.position, NavMesh.Ground(targetPosition.x, targetPosition.z) };
			return true;
		}

		public bool SetPath(NavMeshPath p)
		{
			if (!Usable("SetPath")) return false;
			path = new NavMeshPath { points = p.points };
			return true;
		}

		// Heads for the nearest walkable point to target.
		public bool SetDestination(Vector3 target)
		{
			if (!Usable("SetDestination")) return false;
			NavMeshHit hit;
			if (!NavMesh.SamplePosition(target, out hit, Mathf.Infinity, 1)) return false;
			path = new NavMeshPath { points = new[] { transform.position, hit.position } };
			return true;
		}

		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }

		// One frame: the agent sets its object upright (keeping its heading), walks toward its
		// destination, turns toward it and keeps to the ground.
		internal void Move(float dt)
		{
			if (!enabled) return;
			if (updateRotation) transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			if (path == null || isStopped) return;
			Vector3 to = destination;
			Vector3 d = to - transform.position;
			d.y = 0;
			float step = speed * dt;
			Vector3 next = d.magnitude <= step ? to : transform.position + d.normalized * step;
			transform.position = NavMesh.Ground(next.x, next.z);
			if (updateRotation && d.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), angularSpeed * dt);
			if (d.magnitude <= Mathf.Max(step, 0.01f))
			{
				path = null;
				setVelocity = Vector3.zero;
			}
		}
	}
}

namespace UnityEngine
{
	public class NavMeshAgent : AI.NavMeshAgent { }
	public class NavMeshPath : AI.NavMeshPath { }
	public class NavMesh : AI.NavMesh { }
}
