/*
 * Declares a MonoBehaviour component whose only member is an empty Main method.
 */
using System;
using UnityEngine;

[Serializable]
public class centertecturegui : MonoBehaviour
{


  

	public virtual  void  Main ()
	{
	}

}
