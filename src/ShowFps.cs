/*
 * Counts frames and, once more than a second of real time has passed, shows the average frame time
 * and frame rate in a GUIText on a hidden object. The object is created on the first update and
 * destroyed when the component is disabled.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class ShowFps : MonoBehaviour
{
	private GUIText gui;
	private float updateInterval = 1.0f;
	private double lastInterval;
	private int frames = 0;
	
	void Start(){
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	void OnDisable(){
		if(gui)
			DestroyImmediate(gui.gameObject);
	}
	
	void  Update (){
		frames++;
		var timeNow = Time.realtimeSinceStartup;
		if(timeNow > lastInterval + updateInterval){
			if(gui == null){
  			    var go = new GameObject("FPS Display", typeof(GUIText));
				// HideAndDontSave keeps the display out of the hierarchy and out of saved scenes,
				// so OnDisable has to destroy it itself.
				go.hideFlags = HideFlags.HideAndDontSave;
				go.transform.position = Vector3.zero;
				gui = go.GetComponent("GUIText") as GUIText;
				gui.pixelOffset = new Vector2(5,55);
			}
		
			// Example: 90 frames over 1.5 seconds gives 60.00FPS and 1000 / 60 = 16.7ms.
			var fps = (float)(frames/(timeNow-lastInterval));
			var ms = 1000.0f/Mathf.Max(fps,0.00001f);
			gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2")+"FPS";			
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
