using UnityEngine;

// PLACEHOLDER: the spawners, sounds and effects in the game's scene.
public static class Spawners
{
	public static void Build() { }
	public static void Play() { }
}
