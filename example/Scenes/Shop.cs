using UnityEngine;

// The "Shop" scene and its prefabs.
public static partial class Scenes
{
	static void RegisterShop()
	{
	}
}
