/*
 * After destroytime seconds, plays the retract animation once and destroys the parent a second
 * later.
 */
using UnityEngine;

[System.Serializable]
public class retract : MonoBehaviour {

public float destroytime = 5;

public int timeto;

private bool havedo;

public virtual void Start () {
	// The int cast truncates: at time 2.7 with 5, timeto is 7.
	timeto=(int)(Time.time+destroytime);
}

public virtual void Update () {
	if (Time.time>timeto && havedo==false) {
		GetComponent<Animation>().Play("retract");
		havedo = true;
		Destroy(transform.parent.gameObject,1);
	}
}
}
