/*
 * Once the object's x passes 940 it is moved back to x = 40, keeping y and z.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class autoreplace : MonoBehaviour {
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		if (transform.position.x > 940) {
			int teleport = 40; 
			Vector3 v = transform.position; 
			v.x = teleport; 
			transform.position =v; 
			// Sampled after the x move, so the height is for the new spot.
			float height = Terrain.activeTerrain.SampleHeight(transform.position);
			Vector3 v2 = transform.position; 
			v2.y = height; 
			transform.position = v2;

		}

	}

	public virtual void  Main (){
	}
}
