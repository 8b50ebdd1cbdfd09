/*
 * Makes a NavMeshAgent enemy without an Animator chase the player's Goodposition target or wander
 * within radiustoerr. Start caches the player and computes a first path. Each frame, Update plays
 * the legacy "attack" clip on mrend while the player is inside the trigger, then either chases or
 * wanders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AIenemyfullnoanimator : MonoBehaviour {
private Transform target;
private Component targetgoodpos ;
private NavMeshAgent movagent;

public Transform headeyes;
public int radiustoerr = 10;
public LayerMask mask;

private bool detected = false;
private bool errance = false;
private bool iaminside = false;
private Component animboss;
public GameObject mrend;
public Transform test;


 public void Awake () {

 }


 public void Start () {
target = GameObject.FindWithTag("Player").transform;
targetgoodpos = target.GetComponent("Goodposition");
movagent = GetComponent<NavMeshAgent>();
Makepath();

  }


 public void Update () {
// iaminside is set by the trigger callbacks at the end of the class.
if (iaminside==true){
(mrend.GetComponent<Animation>()).Play("attack");

} 


	DetectAll();

	if (detected== true) {
	// The path is recomputed every frame, so the chase follows the target as it moves.
	Makepath();
		
	} else {
		Errer();
		
	}

	
 }



  public void Errer () {
      if (errance == false) {
        float angle = Random.value * 360;
        int distance = radiustoerr;

        Vector3 autre = new Vector3();


        autre.x = transform.position.x + distance * Mathf.Sin(angle * Mathf.Deg2Rad);
        autre.z = transform.position.z + distance * Mathf.Cos(angle * Mathf.Deg2Rad);
					autre.y = Terrain.activeTerrain.SampleHeight (autre);
        NavMeshHit hit; 
        // This looks for the nearest NavMesh point within 10 units in area mask 1. If none is
        // found, or no path exists, errance stays false and the next frame tries again.
        bool findarea = NavMesh.SamplePosition (autre, out hit, 10, 1);
       	if (findarea==true){
        	
        NavMeshPath path1 = new NavMeshPath ();
       	if(movagent.CalculatePath(hit.position,path1)==true)
		{
        movagent.SetPath(path1);
        errance = true;
        StartCoroutine (Searchfor ());
        }
        }
        }

    }

public void Chemin () {


}

public IEnumerator Tracker () {
   yield return new WaitForSeconds (5);
   // Once this clears detected, DetectAll can set it again on the very next frame.
   detected = false;

}

 public IEnumerator Searchfor () {
   yield return new WaitForSeconds (5); 
   errance = false;
    }


	public void Makepath()
	{
		NavMeshPath path = new NavMeshPath ();
		
		if(movagent.CalculatePath(((Goodposition)targetgoodpos).goodposvecto,path))
		{
		movagent.SetPath(path);
		}
		
		
	}


 public void DetectAll () {
    if (detected==false) {
    float dist = Vector3.Distance(target.position, transform.position);
    if (dist<30) {
     Debug.Log("OISEAUX ");
      
      Makepath();
      StartCoroutine (Tracker ());
      detected = true;
      }
   else if (dist>radiustoerr){
      Makepath();
      StartCoroutine (Tracker ());
      detected = true;
       
       }
    }

    }

 public void OnTriggerEnter(Collider c) {

        if (c.CompareTag("Player")) {
            iaminside = true;

        }
    }
 public void OnTriggerExit(Collider c) {

        if (c.CompareTag("Player")) {
            iaminside = false;
        }
    }
}
