/*
 * Every frame, this releases any cursor lock and makes the cursor visible again.
 */
using System;
using UnityEngine;

[Serializable]
public class fixcursorlock : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (Cursor.lockState != CursorLockMode.None)
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	public virtual void Main()
	{
	}
}
