/*
 * Holds save state fields. Refresh depends on Start having allocated the five book flags; it then
 * resets level to 0, credits to 3 and every book flag to false.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class thesave : MonoBehaviour
{
	public Vector3 playpos;
	public bool[] Books;
	public bool night;
	public bool weapon;
	public int level;
	public int credits;
	public bool azerty;
	public bool win;

	public virtual void Start()
	{
		Books = new bool[5];
	}

	public virtual void Update()
	{
	}

	public virtual void Refresh()
	{
		level = 0;
		credits = 3;
		for (int i = 0; i < Books.Length; i++)
		{
			Books[i] = false;
		}
	}

	public virtual void Main()
	{
	}
}
