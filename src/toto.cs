/*
 * A component with no behaviour beyond an empty Main method.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class toto : MonoBehaviour
{

	public virtual void Main()
	{
	}
}
