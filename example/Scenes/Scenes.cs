/*
 * Hands Host the builder delegates for the start scene, the "Loading" scene and the "ExitGame"
 * prefab, each building its objects with Build and wiring components by field. Register runs the
 * three registration steps in turn. Scene builders return nothing, while the prefab builder
 * returns its root. The exit dialog's buttons name ExitGameHandler methods to call.
 */
using UnityEngine;

// The engine's assets: each scene and prefab the game dereferences, registered with the engine stand-in.
public static partial class Scenes
{
	public static void Register()
	{
		RegisterStart();
		RegisterShop();
		RegisterBattle();
	}

	static void RegisterStart()
	{
		Host.RegisterScene(Play.FirstScene, () =>
		{
			GameObject intro = Build.Obj("PlayMovie");
			intro.AddComponent<AudioSource>();
			PlayMovie movie = intro.AddComponent<PlayMovie>();
			movie.logo = Build.Sound("Logo", intro.transform);
			Build.Obj("ApplicationMgr").AddComponent<ApplicationMgr>();
			Build.Obj("UmengManager").AddComponent<UmengManager>();
			Build.Obj("ZCStoreEventHandler").AddComponent<ZCStoreEventHandler>();
		});
		Host.RegisterScene("Loading", () =>
		{
			GameObject tip = Build.Obj("Tip");
			tip.AddComponent<SpriteText>();
			tip.AddComponent<TipRandom>().tipstext = new string[] {
				"Tip: hold the attack pad to chain a combo.",
				"Tip: crystals add health, energy or damage.",
				"Tip: upgrade skills with gems in the shop." };
		});
		Host.RegisterPrefab("ExitGame", () =>
		{
			GameObject root = Build.Obj("ExitGame");
			ExitGameHandler exit = root.AddComponent<ExitGameHandler>();
			// exitGameObj points at the dialog's own root, not at a child.
			exit.exitGameObj = root;
			Build.Label("Text", root.transform, "Exit the game?");
			Build.Button("Yes", root.transform, exit, "ClickYes");
			Build.Button("No", root.transform, exit, "ClickNo");
			return root;
		});
	}
}
