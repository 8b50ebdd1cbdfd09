using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class toground : MonoBehaviour
{

	/// <summary>
	/// Runs once. It sets the object 0.05 units above the terrain and clears its rotation.
	/// </summary>
	public virtual void Start()
	{
		float y = Terrain.activeTerrain.SampleHeight(transform.position) + 0.05f;
		Vector3 vector = transform.position;
		vector.y = y;
		transform.position = vector;
		transform.rotation = Quaternion.identity;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
