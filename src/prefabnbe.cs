/*
 * Spawns thisManyTimes random prefabs from createThis, spread evenly over overThisTime seconds,
 * and pushes each one forward.
 */
using UnityEngine;

[System.Serializable]
public class PrefabNBE : MonoBehaviour {

public GameObject[] createThis;
private float rndNr;
public int thisManyTimes = 3;
public float overThisTime = 1f;
public float forceforward = 200;
private float timeCounter;
private int effectCounter;
private float trigger;

public virtual void Start () {
	// With 1 second and 3 times, one spawn comes every 0.33 seconds.
	trigger = overThisTime/thisManyTimes; 
}

public virtual void Update () {
	timeCounter += Time.deltaTime;
	
	if (timeCounter > trigger && effectCounter < thisManyTimes){
		rndNr = Mathf.Floor(Random.value*createThis.Length);
		GameObject go = Instantiate(createThis[(int)rndNr], transform.position, transform.rotation);
		go.GetComponent<Rigidbody>().AddForce(go.transform.forward * this.forceforward);
		// Subtracting rather than zeroing keeps leftover time, so spawns don't drift.
		timeCounter -= trigger;
		effectCounter++;
	}
}
}
