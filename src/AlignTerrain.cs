/*
 * Tilts the object every frame to follow its NavMeshAgent and the active terrain, rolling it into
 * turns and pitching it up or down by the slope ahead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AlignTerrain : MonoBehaviour
{
	private NavMeshAgent movagent;

	public void Start()
	{
		this.movagent = GetComponent<NavMeshAgent>();
	}

	public void Update()
	{
		// The desired velocity is turned into local space, so Atan2 gives the steering angle
		// relative to the facing. For example, a velocity straight to the right gives about 90
		// degrees and a roll of about -2.25.
		Vector3 local_direction = Quaternion.Inverse(transform.rotation) * this.movagent.desiredVelocity;
		float angle = Mathf.Atan2(local_direction.x, local_direction.z) * 180f / 3.1415f;
		float height = Terrain.activeTerrain.SampleHeight(transform.position);
		float heightahead = Terrain.activeTerrain.SampleHeight(transform.position + transform.forward);
		float rise = heightahead - height;
		float roll = angle / 40 * -1;
		float pitch = rise * 50 * -1;
		// The tilt is multiplied onto the current rotation, so it adds to whatever rotation the
		// object already has.
		transform.rotation = transform.rotation * Quaternion.Euler(pitch, 0, roll);
	}

	public void Main()
	{
	}
}
