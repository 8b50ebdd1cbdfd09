/*
 * Each frame, snaps this object's position to the NavMesh within 10 units and stores it in
 * goodposvecto, keeping the old value on failure.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Goodposition : MonoBehaviour
{
	public Vector3 goodposvecto;

	public void Start () {
		
	}
	
	public void Update () {
		GoodPos();
	}
	
	public void GoodPos (){
		NavMeshHit hit;
		if (NavMesh.SamplePosition (transform.position , out hit , 10, 1)) goodposvecto = hit.position;
	}

}
