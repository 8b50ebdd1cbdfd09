/*
 * Scrolls three texture layers of the water material over time, at different rates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UVScroller_water : MonoBehaviour
{
	public float scrollSpeed;

	public UVScroller_water()
	{
		this.scrollSpeed = 0.1f;
	}

	public void Update()
	{
		float offset = Time.time * this.scrollSpeed;
		Material material = ((Renderer)GetComponent(typeof(Renderer))).material;
		// At a scrollSpeed of 0.1, after 10 seconds the offset is 1. The main layer then moves to
		// (0.5, 1), the height layer to (0.5, 1) and the foam layer to (0.25, 1).
		material.SetTextureOffset("_MainTex", new Vector2(offset * 0.5f, offset * 1));
		material.SetTextureOffset("_HeightTex", new Vector2(offset / 2, offset));
		material.SetTextureOffset("_FoamTex", new Vector2(offset / 4, offset * 1));
	}

	public void Main()
	{
	}
}
