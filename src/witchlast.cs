using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Faces the player and spawns dogs. Once Final makes it killable, it turns into a ragdoll on
/// contact with the player.
/// </summary>
public class witchlast : MonoBehaviour {
	//The player's transform in Unity (all GameObjects have a transform)
	public Transform target;
	public bool onlyplayer;
	public bool iskillable = false;
	public string othetargettag;
	public Transform prefabwitch;

	public GameObject prefabimpact;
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
	bool dead;
	//Soundgroup
	public GameObject Soundgroup;

	
	//dog pregafub
	public Transform prefabdog;
  

	//Scrip component
	private Component effectcamblur;
	private Component effectcamgray;
	private Component effectcamsepia;
	public Component targetgoodpos;

	//Something need before any call
	public void Awake(){
		camerafirst = (Camera) GameObject.Find("Weapon Camera").GetComponent(typeof(Camera));
		target = GameObject.FindWithTag("Player").transform;
		Soundgroup = GameObject.Find("Soundgroup");
		targetgoodpos    = target.GetComponent("Goodposition");

		    movagent = GetComponent<NavMeshAgent>();
		//find all effects
		effectcamblur = camerafirst.GetComponent("MotionBlur");
		effectcamgray = camerafirst.GetComponent("Grayscale");
		effectcamsepia = camerafirst.GetComponent("SepiaTone");
		//emit now - kinema
		Ragdolloff();
	}
	
  /// <summary>
  /// Blur turns on at 1 s, off at 2 s, on at 3 s and off at 5 s, all in scaled time.
  /// </summary>
  IEnumerator DelayEffect() {
		yield return new WaitForSeconds(1);
		//Black eye - after little
		((Behaviour)effectcamblur).enabled = true;
		yield return new WaitForSeconds(1);
		//Black eye - after little
		((Behaviour)effectcamblur).enabled = false;
		yield return new WaitForSeconds(1);
		//Black eye - after little
		((Behaviour)effectcamblur).enabled = true;
		yield return new WaitForSeconds(2);
		//Black eye - after little
		((Behaviour)effectcamblur).enabled = false;
	}
	//Start
	public void Start(){
		StartCoroutine(DelayEffect());
		//dogs run away
		DogTo(50,5);
		DogTo(70,30);
		DogTo(80,30);
	}

	void Update(){
		//not dead - como была
		if (dead == false)
		{//real rotate
		//If turn face - animated, by target
			Vector3 direction = target.position - transform.position; //choose between
			Quaternion finalTarget = Quaternion.LookRotation(direction);
			finalTarget = Quaternion.Slerp(transform.rotation, finalTarget, Time.deltaTime * 20);
			//Only Y rotate
			float ynew = finalTarget.y;
			Quaternion q = transform.rotation;
			q.y = ynew;
			transform.rotation = q;
		}
	}
	
	
	public void DogTo(int d, int noise){
		// Integer Random.Range excludes the maximum, so distance is d - noise to d + noise - 1.
		int distance = d + Random.Range(-noise,noise);
		float angle = Random.value * 360;
			Vector3 position = new Vector3();
			// Angle 0 points along +z and 90 along +x. For distance 60 and angle 90, the dog is
			// placed 60 units along +x from the player.
			position.x = target.position.x + distance * Mathf.Sin(angle * Mathf.Deg2Rad);
			position.z = target.position.z + distance * Mathf.Cos(angle * Mathf.Deg2Rad);
			//height
			position.y = Terrain.activeTerrain.SampleHeight(position);
		//change random position  - only teleport
		//final position
		NavMeshHit hit;
			// Snaps to the navmesh within 20 units. If nothing is found, no dog is spawned.
			bool nav = NavMesh.SamplePosition(position, out hit, 20, 1);

		if (nav)
		{
			// Height is sampled again so the dog stands on the terrain rather than on the navmesh
			// surface.
			position = hit.position;
			//еще раз зажать по ландшафта от дома
			position.y = Terrain.activeTerrain.SampleHeight(position);
			//on terrain
			var dog = Instantiate (prefabdog, position, Quaternion.LookRotation(target.position - position));
			//in folder
			dog.transform.parent = transform.parent;
			}
	}
	
	
	//Turn to body parts to "prefabdolls"
	//Rigidbody объед массу и физику
	public void Ragdollon(){
		((AudioSource) gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(damagesound,1);
		    // GetComponentsInChildren includes this object's own Rigidbody, so the root is made
		    // kinematic again after the loop.
		    foreach(Rigidbody bodypart in GetComponentsInChildren(typeof(Rigidbody))){
			((Rigidbody)bodypart.GetComponent(typeof(Rigidbody))).isKinematic = false;}
		//except parent
		((Rigidbody) GetComponent(typeof(Rigidbody))).isKinematic = true;
		//disable collider
		((Collider) gameObject.GetComponent(typeof(Collider))).enabled = false;		
	}
	
	//opposit function
	public void Ragdolloff(){
		    foreach(Rigidbody bodypart in GetComponentsInChildren(typeof(Rigidbody))){
			((Rigidbody)bodypart.GetComponent(typeof(Rigidbody))).isKinematic = true;}
	}

	
	
	public IEnumerator BeforeShoot(){
		if (iskillable){
		//Brake parent-child relations to independent object
		 transform.parent = null;
		//Turn dolls
		Ragdollon();
		//disable sounds
		Soundgroup.SetActive(false);
		//slowmotion
		Time.timeScale = 0.6f;
		//new pause
		yield return new WaitForSeconds(0.2f);
		// WaitForSeconds(0.2) at timeScale 0.6 lasts about 0.33 real seconds.
		Time.timeScale = 0.3f;
		}
	}
	
	//Turn off animation
	public IEnumerator ApplyDamage(){
		//only if it is
		if (iskillable && dead == false){
			// Set before the yield so Update stops turning the body and repeated collisions do not
			// restart this.
			dead = true; //for kinematic func
		((Animation)GetComponent(typeof(Animation))).enabled = false ;
		//true emitter shots smoke
		prefabimpact.SetActive(true);
		movagent.enabled = false;
		//Pause for fatality
		yield return new WaitForSeconds(1);
		//finish level
		target.SendMessage("Final");	
		((Behaviour)effectcamblur).enabled = true;
		((Behaviour)effectcamsepia).enabled = true;
		}
	}
	
	//return level
	public void Restorelevel(int level){
	}
	
	//Can kill
	public void Final(){
		// OnCollisionEnter and ApplyDamage act only after this has been called.
		iskillable = true;
	}
	
	//Bump and turn love
	public void OnCollisionEnter(Collision collision){
		//tag
		if (collision.transform.tag == "Player" && iskillable){
			StartCoroutine(BeforeShoot());
			// Both start in the same frame and BeforeShoot lowers timeScale first. ApplyDamage's 1
			// s wait therefore takes about 0.33 + 0.8 / 0.3 ≈ 3 real seconds.
			StartCoroutine(ApplyDamage());
			}
	}
		
	public void Main(){
		
	}		
	
}
