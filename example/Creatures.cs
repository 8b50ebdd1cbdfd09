using UnityEngine;

// PLACEHOLDER: the creatures in the game's scene.
public static class Creatures
{
	public static void Build() { }
	public static void Play() { }
}
