/*
 * Switches the player model between showing the melee weapon and the gun, playing the matching
 * show animation. ShowPlayer hides the gun and picks clips by Code. ShowGun hides the melee weapon
 * and picks a rifle or handgun clip. For "long" and "double", an AnimationEvent added once at the
 * end of the last queued clip calls Blade_Show or Twohands_Show on the Player's scripts.
 */
using UnityEngine;

public class ChangeWeapon : MonoBehaviour
{
	public GameObject Player;

	/// <summary>
	/// ShowPlayer matches "long", "sword" and "double", and any other value plays no clip; "double"
	/// also controls the left hand.
	/// </summary>
	public string Code;

	public GameObject PlayerHand;

	public GameObject PlayerLeftHand;

	public GameObject DefaultWeapon;

	public GameObject PlayerGunHand;

	public GameObject PlayerGunLeftHand;

	public GameObject DefaultGun;

	public GameObject Weapon;

	public GameObject Gun;

	public GameObject DefaultWeaponEffect;

	public GameObject DefaultWeapon2Effect;

	private AnimationEvent animationEvent_Sword;

	/// <summary>
	/// Stays null until the first "long" ShowPlayer adds it to the clip.
	/// </summary>
	private AnimationEvent animationEvent_Blade;

	private AnimationEvent animationEvent_Glove;

	private void HideWeaponInBody()
	{
		WeaponShow(false);
		if (Code == "double" && PlayerLeftHand != null)
		{
			PlayerLeftHand.SetActive(false);
		}
	}

	/// <summary>
	/// The effect objects are optional and skipped when null, but DefaultWeapon must be assigned.
	/// </summary>
	public void WeaponShow(bool show)
	{
		DefaultWeapon.SetActive(show);
		if (DefaultWeaponEffect != null)
		{
			DefaultWeaponEffect.SetActive(show);
		}
		if (DefaultWeapon2Effect != null)
		{
			DefaultWeapon2Effect.SetActive(show);
		}
	}

	private void HideGunInBody()
	{
		if (Gun != null)
		{
			Gun.SetActive(false);
		}
		// Each time the gun is hidden, the gun hand is moved back to a fixed local position.
		PlayerGunHand.transform.transform.localPosition = new Vector3(-2.620848f, -1.431005f, -1.867058f);
	}

	public void ShowWeaponInBody()
	{
		Weapon.SetActive(true);
		if (Code == "double" && PlayerLeftHand != null)
		{
			PlayerLeftHand.SetActive(true);
		}
	}

	public void ShowGunInBody()
	{
		Gun.SetActive(true);
	}

	public void ShowPlayer()
	{
		HideGunInBody();
		if (PlayerLeftHand != null && !PlayerLeftHand.gameObject.activeSelf)
		{
			PlayerLeftHand.gameObject.SetActive(true);
		}
		// Stopping every clip first keeps the previous show sequence from carrying on into the new
		// one.
		Player.animation.Stop();
		switch (Code)
		{
		case "long":
			Player.animation.Play("longblade_show");
			Player.animation.PlayQueued("blade_show");
			// The event is added to the shared clip on the first call only, so repeated calls do not
			// stack duplicate Blade_Show callbacks at the clip end.
			if (animationEvent_Blade == null)
			{
				animationEvent_Blade = new AnimationEvent();
				// Placing the event at the clip length makes it fire as the clip ends, calling the
				// named method on scripts of the Player object.
				animationEvent_Blade.time = Player.animation["blade_show"].clip.length;
				animationEvent_Blade.functionName = "Blade_Show";
				Player.animation["blade_show"].clip.AddEvent(animationEvent_Blade);
			}
			break;
		case "sword":
			Player.animation.Play("sword_show");
			break;
		case "double":
			Player.animation.Play("twohands_show");
			Player.animation.PlayQueued("twohands_idle_show");
			// Guarded the same way as the blade event, so the callback is added once.
			if (animationEvent_Glove == null)
			{
				animationEvent_Glove = new AnimationEvent();
				animationEvent_Glove.time = Player.animation["twohands_idle_show"].clip.length;
				animationEvent_Glove.functionName = "Twohands_Show";
				Player.animation["twohands_idle_show"].clip.AddEvent(animationEvent_Glove);
			}
			break;
		}
	}

	public void ShowGun(int gunType)
	{
		HideWeaponInBody();
		Player.animation.Stop();
		// Only gunType 2 plays the rifle clip; every other value plays the handgun clip.
		if (gunType == 2)
		{
			Player.animation.Play("rife_show");
		}
		else
		{
			Player.animation.Play("handgun_show");
		}
	}
}
