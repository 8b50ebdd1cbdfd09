/*
 * Scrolls the renderer's main texture sideways by speed times frame time each frame, so at 0.5 one
 * full cycle takes two seconds.
 */
using UnityEngine;

[System.Serializable]
public class AnimationUV2 : MonoBehaviour {

public float speed = 0.5f;

public virtual void Start () {
}

public virtual void Update () {
	Vector2 offset = GetComponent<Renderer>().material.mainTextureOffset;
	offset.x = GetComponent<Renderer>().material.mainTextureOffset.x+speed*Time.deltaTime;
	GetComponent<Renderer>().material.mainTextureOffset = offset;
	// Wrapping past 1 back to 0, and below 0 up to 1, keeps the offset in range for either sign of
	// speed.
	if (GetComponent<Renderer>().material.mainTextureOffset.x>1) {
		offset = GetComponent<Renderer>().material.mainTextureOffset;
		offset.x = 0;
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
	if (GetComponent<Renderer>().material.mainTextureOffset.x<0) {
		offset = GetComponent<Renderer>().material.mainTextureOffset;
		offset.x = 1;
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}
}
