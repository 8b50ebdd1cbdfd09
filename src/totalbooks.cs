/*
 * Each frame, positions the attached GUIText by fractions of the screen size. For example, 0.78
 * and 0.1 of a 1920x1080 screen give a pixel offset of about (1498, 108).
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class totalbooks : MonoBehaviour
{
	public float horizontalOffset = 0.95f;
	public float verticalOffset = 0.075f;
	public float horizontalOffsetAmt = 0.78f;
	public float verticalOffsetAmt = 0.1f;
	private int tot;

	public virtual void Start()
	{
		tot = 0;
	}

	public virtual void Update()
	{
		((GUIText)GetComponent(typeof(GUIText))).pixelOffset = new Vector2(Screen.width * horizontalOffsetAmt, Screen.height * verticalOffsetAmt);
	}

	public virtual void Main()
	{
	}
}
