/*
 * Plays random music clips through prefab sources placed near the player. The first clip plays
 * three or four seconds after start, and each playback schedules the next one 30 to 89 seconds
 * later, since integer Random.Range excludes its upper bound.
 */
using UnityEngine;

[System.Serializable]
public class ambiancesound : MonoBehaviour {
	public AudioClip Presounds;
	public Transform target;
	public Transform prefabeffects;
	public AudioClip[] Musics;
	public GameObject audioplayer;
	private int timetobreakmusic;
	private int nexttimebreakmusic;
	private bool insound;
    private int minap;
    private int maxap;
    private int levelhorror;
	void Awake (){
		target = GameObject.FindGameObjectWithTag("Player").transform;
	}

void  Start (){

        minap = 1;
        maxap = 5;
        levelhorror = 0;
        nexttimebreakmusic = Random.Range (3, 5);
        // The int cast drops the fraction: Time.time 12.7 plus a delay of 45 gives a deadline of
        // 57.
        timetobreakmusic = (int)(Time.time + nexttimebreakmusic);
		
	}
	void  Update (){
		if (Time.time > timetobreakmusic) {
		   
			if(!insound)StartAutoMusic ();
			}
	}
	
	public void  StartAutoMusic (){ 
		MakeEffectMusic(10,5,5);
		
}
	
	public void  LevelUp (){

	}

    public void MakeEffectMusic(float d, float noise, float t)
    {

        nexttimebreakmusic = Random.Range(30, 90);

       timetobreakmusic = (int)(Time.time + nexttimebreakmusic);

        // The point lies d units ahead of the player, shifted randomly by up to noise on x and z,
        // and 2 units above terrain height. The spawned prefab faces the player and must carry an
        // AudioSource.
        Vector3 thetarget = target.position + target.forward * d;
        Vector3 target2 = new Vector3(Random.Range(-noise, noise), 0, Random.Range(-noise, noise));
        thetarget = thetarget + target2;
        thetarget.y = Terrain.activeTerrain.SampleHeight(thetarget) + 2;




        var prefabeffectsbreak = Instantiate(prefabeffects, thetarget, Quaternion.LookRotation(target.position - thetarget));
      
        // Musics needs at least one clip, since the index comes from Range(0, Length).
        var randsound = Random.Range(0,Musics.Length );
        (prefabeffectsbreak.gameObject.GetComponent(typeof(AudioSource)) as AudioSource).clip = Musics[randsound];
        (prefabeffectsbreak.gameObject.GetComponent(typeof(AudioSource)) as AudioSource).Play();
    }
}
