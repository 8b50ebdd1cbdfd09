/*
 * Switches between two legacy Animation clips each frame by whether a player-tagged collider is
 * inside this object's trigger, stopping the NavMeshAgent and playing animon while inside, and
 * playing animbase and resuming the agent otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class attacktrigger : MonoBehaviour {
	public string animbase;
	public string animon;

	/// <summary>
	/// Written only by the trigger callbacks.
	/// </summary>
	bool iaminside;
	NavMeshAgent movagent;
	
	public virtual void  Awake (){
		movagent = GetComponent<NavMeshAgent>();
	}
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		if (iaminside == true) { 
			movagent.Stop ();
			(gameObject.GetComponent(typeof(Animation)) as Animation).Play (animon);}
		 else  {
			(gameObject.GetComponent(typeof(Animation)) as Animation).Play (animbase);
			movagent.Resume ();
	}
	}
	public virtual void  OnTriggerEnter ( Collider c ){
		if (c.CompareTag("Player"))
			iaminside = true;
		}
	public virtual void  OnTriggerExit ( Collider c )
	{
		if (c.CompareTag("Player"))
			iaminside = false;
	}
	public virtual void  Main (){
	}
}
