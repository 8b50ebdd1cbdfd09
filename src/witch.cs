/*
 * Drives a Unity enemy that stays on the terrain, walks a NavMesh path toward a point read from
 * the target's Goodposition component, and attacks when the player is inside its trigger or when
 * it is on screen within 5 units. Trigger and visibility callbacks set flags that Update reads
 * each frame. The indamage flag, set inside Damage and cleared two seconds later, keeps a new
 * attack from starting while one is running. Awake must find a "Weapon Camera" object and a tagged
 * target, or later calls fail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class witch: MonoBehaviour {
	//The player's transform in Unity (all GameObjects have a transform)
	public Transform target;
	public bool onlyplayer = false;
	public string othetargettag;
	public Transform prefabwitch;

	public Transform prefabimpact;

	public Transform prefabimpact2;

	public Transform prefabimpact3;

	public AudioClip damagesound;
	//Camera
	public Camera camerafirst;

	//Rotate functions
	bool lookto;
    //Game components
    private NavMeshAgent movagent;

	bool iaminside;
	bool inmove;
	bool isvisible;
	bool indamage;
	
	public bool staticwitch;
  

	//Scrip component
	private Component effectcam;
	public Component targetgoodpos;

	//Something need before any call
	public void Awake(){
		((Animation)gameObject.GetComponent(typeof(Animation)))["attack"].speed = 2;
		camerafirst = (Camera) GameObject.Find("Weapon Camera").GetComponent(typeof(Camera));
		if (onlyplayer == true)
		{
			target = GameObject.FindWithTag("Player").transform;
			// Update reads the goodposvecto property from this component, and it is assigned only
			// on this branch.
			targetgoodpos    = target.GetComponent("Goodposition");
		}
			else
		target = GameObject.FindWithTag(othetargettag).transform;
		    movagent = GetComponent<NavMeshAgent>();

	}

	//When component all ready
	public void Start(){
	
	}

	void Update(){
		//only y rotating
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
		
		//Stick to terrain
		float currentheight = Terrain.activeTerrain.SampleHeight(transform.position);
		var position = transform.position;
		position.y = currentheight;
		transform.position = position;

		if (lookto) {
					
					//If turn face - animated, by target
					Vector3 direction = target.position - transform.position;
					Quaternion finalTarget = Quaternion.LookRotation(direction);
					// The slerp factor is a fraction of the remaining angle, so at 60 fps (about
					// 0.0167 s a frame) the witch turns about a third of the way toward the target
					// each frame.
					transform.rotation = Quaternion.Slerp(transform.rotation, finalTarget, Time.deltaTime * 20);
		}		
		
		if (iaminside == false){
			lookto = false;
			if (indamage == false)
			{
							((Animation)GetComponent(typeof(Animation))).CrossFade("walking");
						
							NavMeshPath path = new NavMeshPath();
						// The path is set only when one can be calculated, so an unreachable point
						// leaves the agent on its previous path.
						if (movagent.CalculatePath((Vector3)UnityScript.Lang.UnityRuntimeServices.GetProperty(targetgoodpos, "goodposvecto"), path))
								movagent.SetPath(path);
				
			}else{
						movagent.Stop();
			}
		}else{
            //Animation attack
			lookto = true;
			movagent.Stop();
			((Animation)GetComponent(typeof(Animation))).CrossFade("talk");
			// A coroutine runs synchronously up to its first yield, so indamage is already true
			// when the distance check below runs in the same frame, and no second attack starts.
			if (indamage == false)
				//Attack animation and effect
				StartCoroutine(Damage(35));
		}
                
        float distance = Vector3.Distance(target.position, transform.position); 
        if (isvisible && indamage == false && distance <= 5){
			//Only if visible
			lookto = true;
			//Attack animation 
			StartCoroutine(Damage(20));
        }
	}
	
    public IEnumerator Damage(int damage){
		   //Rotate at to player position
		   lookto = true;
		   //Sound attack
		   ((AudioSource) gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(damagesound);
		   indamage = true;
          ((Animation)GetComponent(typeof(Animation))).CrossFade("attack");
          //Attack
          //position of target - 2nd term is distance on chest, but not down. 
          Vector3 pos = target.position + target.forward * 5;
          {
          Instantiate(prefabimpact, transform.position, Quaternion.LookRotation(target.position - pos));
          }
            {
                Instantiate(prefabimpact2, transform.position, Quaternion.LookRotation(target.position - pos));
            }
            {
                Instantiate(prefabimpact3, transform.position, Quaternion.LookRotation(target.position - pos));
            }

            // DontRequireReceiver keeps a target with no ApplyDamage handler from logging an
            // error.
            target.SendMessageUpwards("ApplyDamage", Random.Range(damage + 5, damage - 5), SendMessageOptions.DontRequireReceiver);
                //Затихает атака
				//pause
				yield return new WaitForSeconds(1);
				//pause
				yield return new WaitForSeconds(1);		
				
				RestoreCam();
				indamage = false;
	}
	

	public void RestoreCam(){
	}
	
	/// <summary>
	/// Unity calls this when any camera sees the renderer, so isvisible is not tied to one camera.
	/// </summary>
	public void OnBecameVisible(){
		isvisible = true;
		}
	 
  	public void OnBecameInvisible(){
		isvisible = false;
	}
	
	 	//Area detection
	public void OnTriggerEnter(Collider c){
		// Only the Player tag counts here, even when the target comes from othetargettag.
		if (c.CompareTag("Player"))
			iaminside = true;
	}
	
	  	//Area detection
	public void OnTriggerExit(Collider c){
		if (c.CompareTag("Player"))
			iaminside = false;
	}
	
	
	public void Main(){
		// Main is not a Unity message, so effectcam is set only if something calls this.
		effectcam = camerafirst.GetComponent("BlurEffect");
	}		

	
}
