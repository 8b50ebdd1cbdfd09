/*
 * Drives an enemy that chases the player on the navmesh, leaps at the player when the player is
 * inside its trigger, and becomes a ragdoll when killed. Update steers only while neither the
 * Damage coroutine nor death has begun. Damage hurts and knocks back the player, then sends the
 * agent toward the baseback point. ApplyDamage ragdolls the body, then spawns explode and removes
 * the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DogAI : MonoBehaviour {

	public Transform target;
	public Transform baseback;

	public Transform explode;

	public bool onlyplayer;
	public string othetargettag;

	private NavMeshAgent movagent;

	private bool iaminside;

	private bool indamage;

	private bool inwalking;

	private Component animboss;

	public AudioClip soundshoot;

	private bool isdead;

	public Rigidbody rb;

	public virtual void Awake () {
		baseback = GameObject.FindWithTag("baseback").transform;
		// Awake expects objects tagged baseback and Player to exist; rb is the player's rigidbody,
		// used for knockback.
		target = GameObject.FindWithTag("Player").transform;
		rb = target.GetComponent<Rigidbody>();
		movagent = GetComponent<NavMeshAgent>();
	}

	public virtual void Start () {
		Ragdolloff();
	}

	public virtual void Update () {
        if (!indamage && !isdead)
		{
			movagent.SetDestination(target.position);
			Check();
			if(iaminside && indamage==false)
				StartCoroutine(Damage());
		}
	}

	public virtual IEnumerator Damage() {
		indamage = true;
		GetComponent<Animation>()["jump"].speed = 0.25f;
        GetComponent<Animation>().CrossFade("jump");
		// The jump plays at quarter speed, and the hit lands halfway through the clip's length.
		yield return new WaitForSeconds(GetComponent<Animation>()["jump"].length*0.5f);
		target.SendMessageUpwards("ApplyDamage", 20, SendMessageOptions.DontRequireReceiver);
		// Zeroing the player's velocity first makes the upward and backward pushes give the same
		// knockback whatever the player was doing.
		rb.velocity = rb.velocity*0;
		rb.AddForce(Vector3.up*10,ForceMode.VelocityChange);
		yield return new WaitForSeconds(0.1f);
		rb.AddForce(Vector3.back*30,ForceMode.VelocityChange);
		yield return new WaitForSeconds(0.8f);
		if (isdead==false)
		{
			movagent.SetDestination(baseback.position);
         	GetComponent<Animation>().CrossFade("run_fast");
		}
	}

	public virtual void Walking() {
	}

	public virtual void Check() {
		if (!movagent.hasPath)
			movagent.Stop();
		else 
			movagent.Resume();
	}

	public virtual void BeforeShoot() {
		gameObject.GetComponent<Animation>().enabled = false;
		((Behaviour)gameObject.GetComponent("AlignTerrain")).enabled = false;
	   	Ragdollon();
		movagent.enabled = false;
	}

	public virtual IEnumerator ApplyDamage() {
        // The isdead flag makes repeat hits do nothing, and Update stops steering from then on.
        if(!isdead)
        {
            isdead = true;
    		Ragdollon();
            yield return new WaitForSeconds(2);
            Instantiate(explode, transform.position, Quaternion.LookRotation(target.position - transform.position));
            Destroy(gameObject);
        }
	}

	public virtual void Ragdollon () {
		foreach (Rigidbody c in GetComponentsInChildren(typeof(Rigidbody))) {
			c.GetComponent<Rigidbody>().isKinematic = false;
			// Bones take the agent's desired velocity so the ragdoll keeps moving; this is read
			// before the agent is disabled below.
			c.GetComponent<Rigidbody>().velocity = movagent.desiredVelocity;
			c.GetComponent<Rigidbody>().useGravity = true;
		}
		movagent.enabled = false;
		// The loop also covers the root's own rigidbody, so it is set back to kinematic here.
		GetComponent<Rigidbody>().isKinematic = true;
		gameObject.GetComponent<Collider>().enabled = false;
	}

	public virtual void Ragdolloff () {
		foreach (Rigidbody c in GetComponentsInChildren(typeof(Rigidbody))) {
			c.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	public virtual void OnTriggerEnter (Collider c) {
		if (c.CompareTag("Player"))
			iaminside = true;
	}

	public virtual void OnTriggerExit (Collider c) {
		if (c.CompareTag("Player"))
			iaminside = false;
	}
}
