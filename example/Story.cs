using UnityEngine;

// PLACEHOLDER: the story, HUD and save in the game's scene.
public static class Story
{
	public static void Build() { }
	public static void Play() { }
}
