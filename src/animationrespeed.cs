/*
 * Gives every clip on the attached Animation the same speed at start; while randomsense is on,
 * each clip's speed is negated every six seconds, alternating forward and reverse playback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class animationrespeed : MonoBehaviour {
	public float speed;
	public bool randomsense;
	public bool inretime;
	public virtual void  Start (){
		Animation anim = GetComponent<Animation>();
		foreach (AnimationState state in anim) {
			state.speed = speed;
		}
	}

	public virtual void  Update (){
		if (randomsense == true && !inretime)
			StartCoroutine(	Reverse ());
	}
	public virtual IEnumerator  Reverse (){
		// Set before the wait so Update starts no second flip in the meantime.
		inretime = true;
		Animation anim = GetComponent<Animation>();
		foreach (AnimationState state in anim) {
			state.speed = state.speed * -1;
			}
			yield return new WaitForSeconds (6);
			inretime = false;
	}
	public virtual void  Main (){
	}
}
