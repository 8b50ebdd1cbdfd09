// Part of the plain stand-in of the Unity engine API (not the engine): bodies, colliders, ray casts
// and the terrain. Bodies move by their velocity and rest on the terrain; ray casts hit sphere and
// mesh colliders and the terrain. Trigger and collision events are not detected: the host sends
// them as messages (OnTriggerEnter, OnCollisionEnter ...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		Vector3 force;

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}

		// A push away from position, fading to nothing at radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0);
		}

		// upwardsModifier moves the centre of the push that far below the explosion, lifting what it hits.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			if (Vector3.Distance(transform.position, explosionPosition) > explosionRadius) return;
			explosionPosition.y -= upwardsModifier;
			Vector3 away = transform.position - explosionPosition;
			float d = away.magnitude;
			if (isKinematic) return;
			Vector3 dir = d > 0 ? away / d : Vector3.up;
			// This stub applies the push as an impulse, a one-off change of velocity, whereas
			// Unity's AddExplosionForce uses ForceMode.Force by default.
			AddForce(dir * explosionForce * Mathf.Max(0, 1 - d / explosionRadius), ForceMode.Impulse);
		}

		internal void Simulate(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force * dt;
			force = Vector3.zero;
			Vector3 p = transform.position + velocity * dt;
			if (Terrain.activeTerrain != null)
			{
				float ground = Terrain.activeTerrain.SampleHeight(p);
				if (p.y <= ground)
				{
					// Resting on the ground: no fall, and the slide dies away.
					p.y = ground;
					velocity.y = Mathf.Max(0, velocity.y);
					float keep = Mathf.Max(0, 1 - 5 * dt);
					velocity.x *= keep;
					velocity.z *= keep;
				}
			}
			transform.position = p;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Where a ray meets this collider within maxDistance, if it does.
		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			return false;
		}
		internal virtual bool Overlaps(Vector3 center, float radius)
		{
			return Vector3.Distance(center, transform.position) <= radius;
		}
	}

	// Bodies are spheres here.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }

		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 oc = ray.origin - WorldCenter;
			float r = WorldRadius;
			float c = Vector3.Dot(oc, oc) - r * r;
			if (c <= 0) return false; // a ray that starts inside does not hit
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - c;
			if (b > 0 || disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t > maxDistance) return false;
			hit.point = ray.GetPoint(t);
			hit.normal = (hit.point - WorldCenter).normalized;
			hit.distance = t;
			hit.collider = this;
			return true;
		}

		internal override bool Overlaps(Vector3 p, float r)
		{
			return Vector3.Distance(p, WorldCenter) <= r + WorldRadius;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] tri = sharedMesh.triangles;
			bool found = false;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[tri[i]]);
				Vector3 b = transform.TransformPoint(v[tri[i + 1]]);
				Vector3 c = transform.TransformPoint(v[tri[i + 2]]);
				// Möller–Trumbore, both faces.
				Vector3 e1 = b - a, e2 = c - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-9f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				if (u < 0 || u > 1) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				if (w < 0 || u + w > 1) continue;
				float t = Vector3.Dot(e2, q) / det;
				if (t < 0 || t > maxDistance || found && t >= hit.distance) continue;
				found = true;
				hit.distance = t;
				hit.point = ray.GetPoint(t);
				hit.normal = Vector3.Cross(e1, e2).normalized;
				hit.triangleIndex = i / 3;
				hit.barycentricCoordinate = new Vector3(1 - u - w, u, w);
				hit.collider = this;
			}
			return found;
		}
	}

	// The terrain's collider: ray casts meet the terrain's surface through it.
	public class TerrainCollider : Collider
	{
		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			var terrain = GetComponent<Terrain>();
			if (terrain == null) return false;
			Func<float, float> above = t => { Vector3 p = ray.GetPoint(t); return p.y - terrain.SampleHeight(p); };
			if (above(0) < 0) return false;
			// This stub stops the search 5000 units along the ray even when maxDistance is larger,
			// and it samples every 0.25 units; Unity's terrain ray cast has neither limit.
			float step = 0.25f, last = 0, limit = Mathf.Min(maxDistance, 5000);
			for (float t = step; t <= limit + step; t += step)
			{
				float at = Mathf.Min(t, limit);
				if (above(at) > 0) { last = at; continue; }
				float lo = last, hi = at;
				for (int i = 0; i < 30; i++) { float mid = (lo + hi) / 2; if (above(mid) > 0) lo = mid; else hi = mid; }
				hit.distance = hi;
				hit.point = ray.GetPoint(hi);
				hit.normal = terrain.Normal(hit.point);
				hit.collider = this;
				return true;
			}
			return false;
		}

		/// <summary>
		/// In this stub the terrain's collider is never in an overlap result, whereas Unity's
		/// OverlapSphere returns a TerrainCollider that the sphere reaches.
		/// </summary>
		internal override bool Overlaps(Vector3 center, float radius) { return false; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Collision(Collider other) { collider = other; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		/// <summary>
		/// In this stub, hits on sphere and terrain colliders leave this at 0, whereas Unity gives
		/// -1 for any hit that is not on a MeshCollider.
		/// </summary>
		public int triangleIndex;
		public Vector3 barycentricCoordinate;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// The nearest enabled collider on an active object of a layer in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider c in EngineHost.Live<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Raycast(ray, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return EngineHost.Live<Collider>().Where(c => c.enabled && c.Overlaps(position, radius)).ToArray();
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody b in EngineHost.Live<Rigidbody>()) b.Simulate(dt);
		}
	}

	public class Terrain : Component
	{
		public static Terrain activeTerrain;

		// The ground's height at (x, z), given by the host.
		public Func<float, float, float> height = (x, z) => 0;

		public float SampleHeight(Vector3 worldPosition)
		{
			return height(worldPosition.x, worldPosition.z);
		}

		internal Vector3 Normal(Vector3 p)
		{
			const float e = 0.05f;
			float dx = height(p.x + e, p.z) - height(p.x - e, p.z);
			float dz = height(p.x, p.z + e) - height(p.x, p.z - e);
			return new Vector3(-dx, 2 * e, -dz).normalized;
		}
	}
}
