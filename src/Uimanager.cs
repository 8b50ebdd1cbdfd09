/*
 * Writes player stats into the Text components of assigned UI objects: life as a percentage, books
 * out of five, and the raw ammo count, each turned into text with ToString.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Uimanager : MonoBehaviour
{
	public GameObject healthui;
	public GameObject ammoui;
	public GameObject messageui;
	public GameObject helpui;
	public GameObject totalbooks;
	void Start ()
	{
		
	}

	void Update ()
	{
	
	}
	 
	public void RefreshLife(object points)
	{
		(healthui.GetComponent("Text") as Text).text = points.ToString () + "%";
	}
	
	public void RefreshBooks(object points)
	{
		(totalbooks.GetComponent("Text") as Text).text = points.ToString () + "/5";
	}
	public void RefreshAmmo(object points)
	{
		(ammoui.GetComponent("Text") as Text).text = points.ToString ();
	}
}
