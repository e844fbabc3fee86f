using UnityEngine;

/// <summary>
/// Scene flow between "Shop" and "HunterSpace". PlayerPrefs "Scene"/"Gate" name the map and floor
/// (ten floors a map, two maps); "GoShop" 2 opens the shop on skills, 3 on the gate list.
/// </summary>
public static class GameGlobal {

	public static string GetLoadName () {
		return Application.loadedLevelName;
	}

	static int firstOpen = -1;

	// Whether this run is the game's first: "FirstOpen" as it was when the run began (ClickOnMe
	// sets it on the first shop visit, before every fight).
	public static bool IsFirstOpen () {
		if (firstOpen < 0) firstOpen = PlayerPrefs.GetInt("FirstOpen");
		return firstOpen != 1;
	}

	public static void GoFight () {
		Application.LoadLevel("HunterSpace");
	}

	public static void ReturnShop () {
		Application.LoadLevel("Shop");
	}

	public static void ReturnSkill () {
		PlayerPrefs.SetInt("GoShop", 2);
		ReturnShop();
	}

	public static void SetNextGate () {
		ShopData.Instance.NextGate(PlayerPrefs.GetInt("Scene"), PlayerPrefs.GetInt("Gate"));
	}

	/// <summary>
	/// Unlocks and starts the next floor; floor 10 of map 1 leads to floor 1 of map 2, and after
	/// the last floor the shop opens on the gate list.
	/// </summary>
	public static void Victory () {
		int scene = PlayerPrefs.GetInt("Scene");
		int gate = PlayerPrefs.GetInt("Gate");
		SetNextGate();
		if (gate == 10) {
			if (scene == 2) {
				PlayerPrefs.SetInt("GoShop", 3);
				ReturnShop();
				return;
			}
			scene++;
			gate = 0;
		}
		PlayerPrefs.SetInt("Scene", scene);
		PlayerPrefs.SetInt("Gate", gate + 1);
		GoFight();
	}
}
