/*
 * On spawn, plays a random clip from Sounds and pushes every rigidbody within Radius away from
 * this point, with an upward modifier of 3.
 */
using UnityEngine;

[System.Serializable]
public class Explosion : MonoBehaviour {

public int Force;
public int Radius;
public AudioClip[] Sounds;

public virtual void Start () {
	Vector3 explosionPoint = transform.position;
	Collider[] objects = Physics.OverlapSphere(explosionPoint,Radius);
	if (Sounds.Length>0)
		AudioSource.PlayClipAtPoint(Sounds[Random.Range(0,Sounds.Length)], transform.position);
	foreach (Collider hit in objects) {
		if (hit.GetComponent<Rigidbody>())
			hit.GetComponent<Rigidbody>().AddExplosionForce(Force, explosionPoint, Radius, 3.0f);
	}
}

public virtual void Update () {

}
}
