/*
 * Every ten seconds, spawns a random animal prefab at a random bearing 80 units from the player,
 * snaps it to the navigation mesh and parents it under this object. If no mesh point lies within
 * 10 units, nothing spawns that round. The horror level, raised by LevelUp or set by Restorelevel,
 * raises the chance that a spawn is sent "Horror". Reaching level 5 sends it to every object
 * tagged "animal".
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System;
using System.Collections.Generic;

[System.Serializable]
public class animalsappearmanager : MonoBehaviour {
	 
	
	public Transform target;
	public Transform[] prefabeffects;
	public Transform pref;
	private float timetobreak;
	private float nexttimebreak;
   private bool finallevel;

   public int  levelhorror;

	void Awake (){
		target = GameObject.FindGameObjectWithTag("Player").transform;
	}

	 

		
 	void  Start (){
		nexttimebreak = 10;
		timetobreak= Time.time + nexttimebreak;
	}
	void  Update (){
		if (Time.time > timetobreak) {
			Effects (80, 2, 60);
		}
	}
	
	
	public void  Effects (float d, float noise,float t){
		timetobreak= Time.time + nexttimebreak;
		var index = UnityEngine.Random.Range(0,prefabeffects.Length);
 
		var Bearing = UnityEngine.Random.value * 360;

        Vector3 pos = default(Vector3); 

     
        // Bearing is measured from +z toward +x: a bearing of 90 gives pos = player position +
        // (80, 0, 0) before height and snapping.
        pos.x = target.position.x + d * Mathf.Sin(Bearing * Mathf.Deg2Rad);
       pos.z = target.position.z + d * Mathf.Cos (Bearing * Mathf.Deg2Rad);
		  pos.y = Terrain.activeTerrain.SampleHeight( pos);
	 

        NavMeshHit NavInfo;
        var samples = NavMesh.SamplePosition(pos, out NavInfo, 10 , 1);
		if(samples){
            pos = NavInfo.position;
         

            pref = Instantiate(prefabeffects[index], pos, Quaternion.LookRotation(target.position - pos));
	    	pref.transform.parent = transform;

            // Random.Range(1, 10) yields 1 to 9. At level 0 a roll of 6 to 9 triggers Horror (4 in
            // 9), at level 4 any roll above 1 does, and from level 5 on every spawn does.
            var chancehorror = 5 - levelhorror;


            if (UnityEngine.Random.Range(1, 10) > chancehorror)
            {
                pref.SendMessageUpwards("Horror", 0, SendMessageOptions.DontRequireReceiver);
            }
		}
 
	}
	
	public void  LevelUp (){
        levelhorror ++;

        // The broadcast happens only when LevelUp reaches exactly 5; Restorelevel sets the level
        // directly and sends nothing.
        if (levelhorror == 5)
        {

            finallevel = true;
            GameObject[] animals = null;
      


           


            //find animals 
            animals = GameObject.FindGameObjectsWithTag("animal");
            for (  int i  = 0; i < animals.Length; i++  )
            {
                animals[i].SendMessageUpwards("Horror", 0, SendMessageOptions.DontRequireReceiver);
            }
        }

	}
	
	public void  Restorelevel (int level ){
        levelhorror = level;
	}
 

	/// <summary>
	/// After the delay, asks the object to explode if it still exists.
	/// </summary>
	public IEnumerator  DelayDestroy ( GameObject go, float time   ){
		yield return new WaitForSeconds (time);
         if (go) {
                go.SendMessageUpwards("Explode", 0, SendMessageOptions.DontRequireReceiver);
        }
	}
}
