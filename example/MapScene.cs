using UnityEngine;

// PLACEHOLDER: the hex map's scene is written for the hex-map issue.
public static class MapScene
{
	public static void Run()
	{
		EngineHost.Reset();
		Debug.Log("map scene");
	}
}
