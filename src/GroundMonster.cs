/*
 * Freezes the Player-tagged object's FPSRigidBodyWalker and spawns a random effect prefab at its
 * terrain-level position. It also sends ApplyDamage 5. Ten seconds later it restores movement and
 * destroys the effect, using the speeds saved in Awake.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class GroundMonster : MonoBehaviour
{ 
	public Transform target;
    public Transform[] prefabeffects; 
    public Transform pref;
	public int dist = 20;
	public int nois = 1;
	public float timeto = 1.6f;
	
	public float targetrunspeed;
	public float targetwalkspeed;
	
	public void Awake () {
		target = GameObject.FindWithTag("Player").transform;
	    // Saved once here. ReactivePlayer writes these back, overwriting any later changes to the
	    // walker's speeds after each effect.
	    targetrunspeed = target.GetComponent<FPSRigidBodyWalker>().runSpeed;
		targetwalkspeed = target.GetComponent<FPSRigidBodyWalker>().walkSpeed;
	}
	
	private float timetobreak = 0;
	private float nexttimebreak = 0;
	
	
	public void Start () {	
	}
	
	public void Update () {
	}
	
	public void Declench(){
		Effects(dist,nois,50);
	}
	
	public void Effects(float d, float noise, float t){
	
		// Picks a whole number of seconds from 15 to 29, because the int overload of Random.Range
		// excludes the maximum.
		nexttimebreak = Random.Range(15,30);
		timetobreak = Time.time + nexttimebreak;
		
		Vector3 pos;
		pos = target.position;
		
		var burst = Random.Range(0,prefabeffects.Length);
		pos.y = Terrain.activeTerrain.SampleHeight(pos);
		// Multiplying by zero stops run, walk and current speed until ReactivePlayer runs.
		target.GetComponent<FPSRigidBodyWalker>().runSpeed = target.GetComponent<FPSRigidBodyWalker>().runSpeed * 0;
		target.GetComponent<FPSRigidBodyWalker>().walkSpeed = target.GetComponent<FPSRigidBodyWalker>().walkSpeed * 0;
		target.GetComponent<FPSRigidBodyWalker>().speed = target.GetComponent<FPSRigidBodyWalker>().speed * 0;
		pref = Instantiate(prefabeffects[burst],pos, Quaternion.identity);
		target.SendMessageUpwards("ApplyDamage", 5,SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(ReactivePlayer(20));
		
		StartCoroutine(DelayDestroy(pref.gameObject,20));
		
	}
	
	
	
	public IEnumerator DelayDestroy (GameObject go, float time)
	{
		// Waits ten seconds, then destroys the given object.
		yield return new WaitForSeconds(10);
		Destroy(go);
	}
	
	public IEnumerator ReactivePlayer (float timee)
	{
		yield return new WaitForSeconds(10);
		target.GetComponent<FPSRigidBodyWalker>().runSpeed = targetrunspeed;
		target.GetComponent<FPSRigidBodyWalker>().walkSpeed = targetwalkspeed;
		// speed is set to the saved walk speed, not to its value before the effect.
		target.GetComponent<FPSRigidBodyWalker>().speed = targetwalkspeed;
	}
	
	/// <summary>
	/// Each call lowers dist by 4, for example from 20 to 16, and Declench passes dist to Effects.
	/// </summary>
	public void LevelUp () {
		timeto -= 0.2f;
		dist -= 4;
	}
}
