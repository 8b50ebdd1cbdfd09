using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable()]
public class books : MonoBehaviour {
	public GameObject boss;
	public int index;
	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	/// <summary>
	/// Sends this book's index to boss as AddBook, with no receiver required, then removes the
	/// book.
	/// </summary>
	public virtual void  PickUpItem (){
		boss.SendMessageUpwards ("AddBook", index,	SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}
	public virtual void  Main (){
	}
}
