/*
 * Drives a NavMeshAgent enemy with an Animator toward the player's Goodposition target, or sends
 * it wandering. Awake caches the object tagged "Player" and starts DelayBorn. After one second,
 * DelayBorn computes a first path and sets borned, which lets OnAnimatorMove feed root motion into
 * the agent. Each frame, Update snaps the enemy to the terrain height and then either chases,
 * wanders or attacks. The attack branch runs while the player is inside the trigger. ApplyDamage
 * ends every path: it ragdolls the body, alerts nearby zombies, spawns the explosion and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]

public class AIenemyfull : MonoBehaviour {
private Transform target;
private Component targetgoodpos ;
private NavMeshAgent movagent;

public Transform headeyes;
public Transform explodeeffect;
public Transform explodpos;
public LayerMask mask;

public bool detected = false;
private bool errance = false;
private Component animboss;
private bool iaminside = false;
private bool dead = false;
private bool borned;
private bool indamage;
private bool injump;
public string jevois ;
public string cache ;
private bool playsound = false;
public AudioClip soundshoot;
public AudioClip[] soundszomb;
public Transform test;


 public void Awake () {
target = GameObject.FindWithTag("Player").transform;
targetgoodpos = target.GetComponent("Goodposition");
movagent = GetComponent<NavMeshAgent>();
animboss = GetComponent<Animator>();
StartCoroutine (DelayBorn ());
 }

 public void Update () {
// A new coroutine starts every frame, and the playsound flag inside SoundMake keeps only one sound
// playing at a time.
StartCoroutine (SoundMake ());
if (!dead) {
((Animator)animboss).speed = movagent.speed;


if (!iaminside) {

	float height = Terrain.activeTerrain.SampleHeight (transform.position);
	transform.position = new Vector3(transform.position.x, height, transform.position.z);
	
	DetectAll();

	if (detected== true) {
	((Animator)animboss).SetBool("Chase" , true);
	
	Makepath();
	// Detection also ends on arrival, once less than 1 unit of path remains.
	if (movagent.remainingDistance < 1 &&!dead ) {detected = false; }

	} else {
		Errer();
	}
 } else {
 // The indamage flag stays set for 3 seconds after each hit, so Attack restarts at most that
 // often.
 if (!indamage) StartCoroutine(Attack());
 
	Vector3 direction = target.position - transform.position;
	Quaternion rotation = Quaternion.LookRotation(direction) ;

// Because the rate is deltaTime*20, the enemy turns almost all the way toward the player within a
// few frames.
transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime*20 );
 }
 }

}


 public IEnumerator DelayBorn () {

yield return new WaitForSeconds(1);
Makepath();
borned = true;

 }
 //turning agent
  public void OnAnimatorMove () {

if (borned ==true){
	// Root motion drives the agent. The animator's displacement this frame, divided by deltaTime,
	// becomes the agent's velocity.
	movagent.velocity = ((Animator)animboss).deltaPosition/ Time.deltaTime;

	if (movagent.desiredVelocity != Vector3.zero) {
		Quaternion rotation = Quaternion.LookRotation(movagent.desiredVelocity);
		// Turning is capped at angularSpeed degrees per second.
		transform.rotation = Quaternion.RotateTowards(transform.rotation , rotation,  movagent.angularSpeed * Time.deltaTime);

	}
	}
}

  public void Errer () {
      if (errance == false) {
        // The angle is in degrees. The point is 20 units away, so 90 degrees gives x+20, z+0.
        float angle = Random.value * 360;
        Vector3 autre = new Vector3();
						((Animator)animboss).SetBool("Chase" , false);

        int distance = 20;
        autre.x = transform.position.x + distance * Mathf.Sin(angle * Mathf.Deg2Rad);
        autre.z = transform.position.z + distance * Mathf.Cos(angle * Mathf.Deg2Rad);
					autre.y = Terrain.activeTerrain.SampleHeight (autre);
       	
        NavMeshHit hit; 
        // This looks for the nearest NavMesh point within 10 units in area mask 1.
        bool findarea = NavMesh.SamplePosition (autre, out hit, 10, 1);
       	if (findarea==true){
        	
        NavMeshPath path1 = new NavMeshPath ();       	
       	if(movagent.CalculatePath(hit.position,path1)==true)
		{
		movagent.SetPath(path1);
        // errance stays true until Searchfor clears it 5 seconds later, so a new wander target is
        // picked at most every 5 seconds.
        errance = true;
        StartCoroutine (Searchfor ());
        } else {
        // When no path can be computed, the enemy makes its body non-kinematic and goes through
        // the death sequence.
        BeforeShoot();
        StartCoroutine (ApplyDamage ());

        }
        }
        }

    }
 public IEnumerator Attack () {
 
movagent.Stop();
movagent.velocity = movagent.velocity *0;

 
((Animator)animboss).SetBool("Attack" , true);
StartCoroutine (Damage ());
yield return new WaitForSeconds(0.5f);
((Animator)animboss).SetBool("Attack" , false);
// The agent resumes only if it did not die during the 0.5 second attack window.
if(!dead)movagent.Resume();
}

public IEnumerator Damage () {
if (indamage == false ) {
	indamage = true;
	GetComponent<AudioSource>().PlayOneShot (soundshoot, 1);
	// Random.Range with integer arguments excludes the upper bound, so the damage is 12 to 19.
	target.SendMessageUpwards("ApplyDamage", Random.Range(12, 20),  SendMessageOptions.DontRequireReceiver);
	yield return new WaitForSeconds (3);
	
	indamage = false;
	}
}
public IEnumerator Tracker () {
   yield return new WaitForSeconds (5);
   // A detection lasts 5 seconds unless something sets it again.
   detected = false;
		((Animator)animboss).SetBool("Chase" , false);

}

 public IEnumerator Searchfor () {
   yield return new WaitForSeconds (5); 
   errance = false;
    }
    //alertout
    public void Alertout () {
      
			int zombcpt=0;
			GameObject[] zombieag = GameObject.FindGameObjectsWithTag("zombie");
			
			foreach (GameObject zombie in zombieag) {
			// The counter increments before the check, so only the first four objects tagged
			// "zombie" receive Alertin.
			zombcpt++;
			
			if (zombcpt < 5 ) {
			zombie.SendMessageUpwards("Alertin",0, SendMessageOptions.DontRequireReceiver);
			}
			}
			}
			
			public void Alertin()
			{
			
			    if (dead == false ) {
			Makepath();
			StartCoroutine (Tracker ());
			    detected = true;}
			}
			
			
			
	public void Makepath()
	{
		NavMeshPath path = new NavMeshPath ();
		if(dead==false)
		{
		
		// The destination comes from the player's Goodposition component, not from the player's
		// own position.
		if(movagent.CalculatePath(((Goodposition)targetgoodpos).goodposvecto,path))
		{
		movagent.SetPath(path);
						((Animator)animboss).SetBool("Chase" , true);

		}
		
		}
	}
public IEnumerator SoundMake () {

float dist = Vector3.Distance(target.position, transform.position);
if (dist<9 && playsound == false) {
playsound = true;

int soundrand=Random.Range(0,soundszomb.Length);
GetComponent<AudioSource>().PlayOneShot (soundszomb[soundrand], 1);
 // The wait in seconds equals the number of clips, so 3 clips give a 3 second pause.
 yield return new WaitForSeconds (soundszomb.Length);
 playsound=false;
}

}

 public void DetectAll () {
    if (detected==false) {
    float dist = Vector3.Distance(target.position, transform.position);
    if (dist>=40) {
	// From 40 to 50 units nothing happens, and beyond 50 units the enemy runs its death sequence.
	if (dist>50) StartCoroutine (ApplyDamage ());

    } else {
      Vector3 direction = (target.transform.position - transform.position).normalized; 
      // A dot product above 0.5 means the player lies within about 60 degrees of the enemy's
      // forward direction.
      if ( Vector3.Dot (direction, transform.forward)>0.5f ) {
   
      Makepath();
      StartCoroutine (Tracker ());
      detected = true;
      }
    }
    }else {
    
    float dist1 = Vector3.Distance(target.position, transform.position);
    // The Jump parameter is true only while a detected player is between 11 and 13 units away.
    if (dist1<13 && dist1>11 ) {
    	
    	((Animator)animboss).SetBool("Jump" , true);
    	
    	}else
    	{((Animator)animboss).SetBool("Jump" , false);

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


public void Ragdollon () {

foreach (Rigidbody rigidbod in GetComponentsInChildren<Rigidbody>()) {
rigidbod.GetComponent<Rigidbody>().isKinematic = false;
}
	// GetComponentsInChildren includes the root's own Rigidbody, so this line sets the root back
	// to kinematic after the loop.
	GetComponent<Rigidbody>().isKinematic = true;
	gameObject.GetComponent<Collider>().enabled = false;
}

public void Ragdolloff () {
foreach (Rigidbody rigidbod in GetComponentsInChildren<Rigidbody>()) {
rigidbod.GetComponent<Rigidbody>().isKinematic = true;
}
}

public void BeforeShoot () {
GetComponent<Rigidbody>().isKinematic = false;

}

 public IEnumerator ApplyDamage () {

if (dead == false) {
 
// Setting dead first makes any repeated call do nothing.
dead = true;
Ragdollon() ;

Alertout();

((Animator)animboss).enabled=false;
movagent.velocity = movagent.velocity *0;
movagent.enabled=false;
// The body stays visible as a ragdoll for 0.8 seconds before the explosion spawns.
yield return new WaitForSeconds (0.8f);


Instantiate(explodeeffect,explodpos.position,Quaternion.identity);
yield return new WaitForSeconds (0.1f);
GetComponent<AudioSource>().enabled=false;
Destroy(gameObject);

  }

  }
}
