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
		Vector3 vector = Quaternion.Inverse(transform.rotation) * this.movagent.desiredVelocity;
		// Heading of the desired velocity relative to facing, in degrees; 0 when moving straight
		// ahead.
		float num = Mathf.Atan2(vector.x, vector.z) * 180f / 3.1415f;
		float num2 = Terrain.activeTerrain.SampleHeight(transform.position);
		float num3 = Terrain.activeTerrain.SampleHeight(transform.position + transform.forward);
		float num4 = num3 - num2;
		float num5 = num / 40 * -1;
		// A rise of 0.1 over one unit ahead gives -5 degrees of pitch; a 40-degree turn gives -1
		// degree of roll.
		float num6 = num4 * 50 * -1;
		transform.rotation = transform.rotation * Quaternion.Euler(num6, 0, num5);
	}

	public void Main()
	{
	}
}
