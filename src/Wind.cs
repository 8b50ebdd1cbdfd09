/*
 * Gives the Rigidbody a constant acceleration, randomized once per axis.
 */
using UnityEngine;

[System.Serializable]
public class Wind : MonoBehaviour {
	
	public Vector3 speed;
	public Vector3 speedRedirect;
	
	public void Start () {
		// Adds a random offset within plus or minus speedRedirect on each axis; for example, an x
		// of 2 gives -2 to 2.
		speed += new Vector3(Random.Range(-speedRedirect.x,speedRedirect.x),Random.Range(-speedRedirect.y,speedRedirect.y),Random.Range(-speedRedirect.z,speedRedirect.z));
	}
	
	
	public void Update () {
		// speed acts as an acceleration, so velocity grows by speed each second.
		GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + speed*Time.deltaTime;
	}
}
