/*
 * In Start, snaps the object to 0.05 units above the sampled terrain height and resets its
 * rotation to identity.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class toground : MonoBehaviour
{

	public virtual void Start()
	{
		float y = Terrain.activeTerrain.SampleHeight(transform.position) + 0.05f;
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
		transform.rotation = Quaternion.identity;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
