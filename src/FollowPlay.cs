/*
 * Drives a NavMesh agent that wanders in short random legs until it sees the Player-tagged object,
 * then chases it. Each frame, Update passes the agent's desired speed to the Animator and runs
 * DetectAll. It then either repaths toward the NavMesh-snapped point kept by Goodposition or
 * wanders through Errer. The detected and errance flags are set on success and cleared five
 * seconds later by Tracker and Searchfor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


[System.Serializable]
public class FollowPlay : MonoBehaviour
{
	private Transform target;
	private Component targetgoodpos;
	private NavMeshAgent movagent;
	
	public Transform headeyes;
	public LayerMask mask;
	
	private bool detected;
	private bool errance;
	
	private Component animboss;
	
	public Transform test;
	
	
	public void Awake () {
		target = GameObject.FindWithTag("Player").transform;
		targetgoodpos = target.GetComponent("Goodposition");
		movagent = GetComponent<NavMeshAgent>();
		animboss = GetComponent<Animator>();
	}
	
	public void Update(){
		// Maps desired speed to the Animator's Speed parameter, so 0 gives 1 and 3.2 gives 2.
		var animbossvit = ((movagent.desiredVelocity.magnitude)/3.2f)+1;
		((Animator)animboss).SetFloat("Speed" , animbossvit);
	    
		DetectAll();
		
	    if(detected)Makepath();
	    
	    else Errer();       
	}
	
	public void Errer(){
		
		if(!errance)
		{
			// Picks a random bearing and a point 5 units away on the XZ plane. For example, 90
			// degrees gives +5 on x and 0 on z. The height comes from the active terrain.
			float errancerand = Random.value*360;
        	Vector3 sampleerrance = new Vector3();
        	
        	var distanceerrance = 5;
       	 	
        	sampleerrance.x = transform.position.x + distanceerrance * Mathf.Sin(errancerand * Mathf.Deg2Rad);
        	sampleerrance.z = transform.position.z + distanceerrance * Mathf.Cos(errancerand * Mathf.Deg2Rad);
        	sampleerrance.y = Terrain.activeTerrain.SampleHeight(sampleerrance);
        	
        	NavMeshHit hiterrance;
			
			// Snaps the point to the NavMesh within 10 units, using area mask 1. If this fails,
			// errance stays false and the next frame tries again.
			if (NavMesh.SamplePosition (sampleerrance, out hiterrance , 10, 1)) 
			{
				
        		var pathErrance = new NavMeshPath();
        		if (movagent.CalculatePath(hiterrance.position, pathErrance)) {
        	   		movagent.SetPath(pathErrance);
        			errance = true;
        			StartCoroutine(Searchfor());
        		}
			}
		} 
	}
	
	public void Chemin(){
	
	}
	
	/// <summary>
	/// Raises speed to 2 for five seconds of chasing, then sets it to 1 and clears detected so
	/// DetectAll checks for the player again.
	/// </summary>
	public IEnumerator Tracker(){
		movagent.speed = 2;
		yield return new WaitForSeconds(5);
		detected = false;
		movagent.speed = 1;
	}
	public IEnumerator Searchfor(){
		yield return new WaitForSeconds(5);
	    errance = false;
	}
	
	public void Makepath (){
		var path = new NavMeshPath();
		if (movagent.CalculatePath (((Goodposition)targetgoodpos).goodposvecto, path)) {
			Debug.Log("havepath");
	   		movagent.SetPath(path);
		}
	}
	
	public void DetectAll ()
	{
		if(!detected)
		{
			var dist = Vector3.Distance(target.position,transform.position);
			if(dist < 20)
			{
				var dir = (target.transform.position - transform.position).normalized;
				var dirdot = Vector3.Dot(dir,transform.forward);
				// A dot product above 0.7 keeps the player within about 45 degrees of the forward
				// direction.
				if(dirdot > 0.7f)
				{
					RaycastHit hit;
					var direyes= (target.transform.position - headeyes.transform.position).normalized;
					if (Physics.Raycast (headeyes.position, direyes, out hit,20,mask)) {
						// Only a first hit on a Player-tagged collider counts, so anything on the
						// mask in between blocks sight.
						if(hit.collider.tag == "Player"){
							Debug.Log("cache par "+hit.transform.name);
							Makepath();
							StartCoroutine(Tracker());
							detected = true;
						}
					}
				}
			}
		}
	}
	
}
