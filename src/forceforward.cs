/*
 * Pushes the rigidbody along its forward axis with force lb at start, then every frame until
 * timeto seconds after start; timeto is reused to hold that deadline.
 */
using UnityEngine;

[System.Serializable]
public class forceforward : MonoBehaviour {
	public float lb;
	public float timeto;
	void  Start (){
		(GetComponent ("Rigidbody") as Rigidbody).AddForce (transform.forward * lb);
		timeto = Time.time + timeto;
	}
	void  Update (){

		if (Time.time < timeto) {
			(GetComponent ("Rigidbody") as Rigidbody).AddForce (transform.forward * lb);
        }
    }
}
