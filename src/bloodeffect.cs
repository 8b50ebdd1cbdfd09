/*
 * Each time the object is enabled it instantiates one randomly chosen prefab from prefabeffects at
 * its own position and rotation, parented to its own parent so the effect sits beside it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class bloodeffect : MonoBehaviour {
	public Transform[] prefabeffects;
	// Use this for initialization
	public virtual void  Start (){
		
	}
	public virtual void  OnEnable (){
		int index = UnityEngine.Random.Range(0, prefabeffects.Length);
		Vector3 temppos = transform.position;
		Quaternion temprot = transform.rotation;
		Transform tinstance = Instantiate(prefabeffects[index],temppos,temprot);
		tinstance.transform.parent = transform.parent;
		}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	public virtual void  Main (){
	}
}
