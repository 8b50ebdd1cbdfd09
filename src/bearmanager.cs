/*
 * Spawns a bear near the player after random delays. Start schedules the first time; when Update
 * sees it pass, Approch starts the warning sound and MoveTo places a bear prefab 30 units ahead of
 * the player, removes it after 45 seconds, and schedules the next appearance. levelhorror is only
 * stored and logged here.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class bearmanager : MonoBehaviour {
	public Transform target;
	public Transform pref;
	
	public string othetargettag;
	public Transform prefabbear;
	public GameObject scrmanager;
	int timetobreak;
	int nexttimebreak;
	bool inmove;
	bool insound;
	bool prefisvisible;
	public GameObject audioplayer;
	public GameObject audioplayer2;
	public AudioClip[] presounds;
	int minap;
	int maxap;
	public int levelhorror;
	public virtual void  Awake (){
		target = GameObject.FindWithTag ("Player").transform;
	}
	
	// Use this for initialization
	public virtual void  Start (){
		minap = 50;
		maxap = 180;
		RestartDelay();
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (Time.time > timetobreak &&  inmove == false ) {
			Approch();
		}
	}
	public virtual IEnumerator  PreSound (){
			insound = true;
			audioplayer.gameObject.GetComponent<AudioSource>().Pause ();
			audioplayer2.gameObject.GetComponent<AudioSource>().PlayOneShot(presounds[0],1);
			yield return new WaitForSeconds (5);
			insound = false;
			// Background music resumes 40 seconds after PreSound starts.
			yield return new WaitForSeconds (35);
			audioplayer.gameObject.GetComponent<AudioSource>().Play();
	}
	public virtual void  Approch (){
		StartCoroutine(	PreSound());
	    MoveTo(30,45,0);
	}
	public virtual void  MoveTo ( int d , float t , int noise ){
		inmove = true;
		RestartDelay();
		Vector3 newPos = target.position + target.forward * d;
		// With noise 0, as Approch passes, both offsets are 0.
		Vector3 randomnoise = new Vector3( UnityEngine.Random.Range(-noise,noise),0, UnityEngine.Random.Range(-noise,noise));
		newPos +=  randomnoise;
		NavMeshHit nmHit;
		// Looks for navmesh within 20 units of the target point, area mask 1; if none is found no
		// bear appears, though the next delay is already set.
		if (NavMesh.SamplePosition(newPos, out nmHit, 20, 1) == true)
			{
			newPos = nmHit.position;
			newPos.y = Terrain.activeTerrain.SampleHeight (newPos);// profondeur 
			pref = Instantiate(prefabbear,newPos, Quaternion.LookRotation(target.position - newPos));
			pref.transform.parent = transform;
			Debug.Log ("il y a un OURSSSSSS");
			StartCoroutine(	DelayDestroy (pref.gameObject,t));
			}
		inmove = false;
	}
	public virtual void  RestartDelay (){
		// Integer Random.Range excludes the max, so the delay is 50 to 179 s; e.g. at Time.time
		// 12.7 with 100, timetobreak becomes 112.
		nexttimebreak = UnityEngine.Random.Range(minap,maxap);
		timetobreak = (int)(Time.time + nexttimebreak);
	Debug.Log ("bear l:"+levelhorror+"  next: "+nexttimebreak);
	}
	public virtual void  LevelUp (){
		levelhorror = levelhorror + 1;
	}
	public virtual IEnumerator  DelayDestroy ( GameObject go , float time ){
		yield return new WaitForSeconds (time);
		Destroy (go);
	}
	public virtual void  Restorelevel ( int level ){
		levelhorror = level;
	}
	public virtual IEnumerator  Firstappear (){
		yield return new WaitForSeconds (35);
		Approch ();
	}
	public virtual void  Main (){
	}
}
