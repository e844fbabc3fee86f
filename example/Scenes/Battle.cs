using UnityEngine;

// The "HunterSpace" scene and its prefabs.
public static partial class Scenes
{
	static void RegisterBattle()
	{
	}
}
