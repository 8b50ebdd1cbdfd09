/*
 * Spawns a random prefab from prefabeffects in front of the player on a timer and destroys it
 * after lifetime seconds. The first spawn comes one or two seconds after start, and later spawns
 * come every timeto seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ammomanager : MonoBehaviour {
	public Transform target;
	public Transform[] prefabeffects;
	public Transform pref;
	public int dist = 10;
	public int nois = 1;
	public float timeto = 30;
	public int yypos;
	public int lifetime =20;
	private float timetobreak;
	private float nexttimebreak;
 
	void Awake (){
		target = GameObject.FindGameObjectWithTag("Player").transform;
	}

 
	void  Start (){
		nexttimebreak= Random.Range(1,3);
		timetobreak= Time.time + nexttimebreak;
	}
	void  Update (){
		if (Time.time > timetobreak) {
			Effects(dist,nois,lifetime);
		}
	}
	
	
	public void  Effects (float d, float noise,float t){
		nexttimebreak = timeto;
		timetobreak= Time.time + nexttimebreak;
		// With the defaults dist 10 and nois 1, the spawn point is 10 units along the player's
		// forward axis, shifted up to 1 unit on x and z, and yypos above terrain height.
		Vector3 thetarget = target.position + target.forward * d;
		Vector3 target2 = new Vector3(Random.Range(-noise,noise),0,Random.Range(-noise,noise));
		thetarget = thetarget + target2 ;
		var index  = Random.Range(0,prefabeffects.Length);
		thetarget.y = Terrain.activeTerrain.SampleHeight(thetarget)+yypos;
		pref = Instantiate(prefabeffects[index], thetarget, Quaternion.LookRotation(target.position - thetarget));
	// pref keeps only the latest spawn. Each instance gets its own coroutine, so later spawns
	// don't delay its removal.
	StartCoroutine(	DelayDestroy (pref.gameObject,t));
	}

	public IEnumerator DelayDestroy(GameObject go, float time) {
	
		yield return new WaitForSeconds(time);
		Destroy(go);
	}
	public void  LevelUp (){
	}
	public void  Restorelevel (int level){

	}
}
