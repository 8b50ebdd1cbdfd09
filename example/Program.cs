using System;
using UnityEngine;

// Starts the game's scene, or with "map" the hex map's scene, and prints the log as it comes.
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.Echo = true;
		if (args.Length > 0 && args[0] == "map") MapScene.Run();
		else GameScene.Run();
		Console.WriteLine(EngineHost.Errors + " errors logged");
	}
}
