using UnityEngine;

// The PlayerSpawnPosition row of the current Scene and Gate.
public class MapInfo
{
	public string Name;
	public Vector3 MapPos;
	public Vector3 PlayerSpawnPos;
}
