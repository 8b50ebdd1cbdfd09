/*
 * Spins the object every frame by the three per-axis speeds, in degrees per second scaled by frame
 * time. It turns around its own axes when local is set and around world axes otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class FS_rotateThis : MonoBehaviour
{
	public float rotationSpeedX;

	public float rotationSpeedY;

	public float rotationSpeedZ;

	public bool local;

	private Vector3 rotationVector;

	public virtual void Update()
	{
		if (local)
		{
			base.transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
		}
		if (!local)
		{
			base.transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime, Space.World);
		}
	}

	public virtual void Main()
	{
	}

	public FS_rotateThis()
	{
		// The defaults give a 90 degrees per second spin around the local X axis.
		rotationSpeedX = 90f;
		local = true;
		rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
	}
}
