/*
 * After destroyTime seconds, removes this object and spawns prefabreplace at its position, facing
 * the player.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class destroyThisTimedandreplace : MonoBehaviour
{
	public float destroyTime = 5;
	public Transform prefabreplace;
	public Transform target;
	void Start ()
	{
		target = GameObject.FindWithTag ("Player").transform; 
		StartCoroutine(  AutoDestroy() );
	}

	void Update ()
	{		
		
	}

	public IEnumerator AutoDestroy()
	{ 
		// Wait time here 
		yield return new WaitForSeconds( destroyTime ); 
		 
		// Destroy takes effect at the end of the frame, so the transform can still be read by the
		// Instantiate that follows.
		Destroy(gameObject ); // NOW destroy 
		Instantiate(prefabreplace ,transform.position,Quaternion.LookRotation (target.position - transform.position));
	}
}
