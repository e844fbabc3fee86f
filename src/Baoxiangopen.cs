/*
 * Opens a chest when a Sword owned by the player enters its trigger. The hit plays the open
 * animation, rolls a reward and applies item rewards to ShopData at once. It also disables the
 * trigger and destroys the parent after 1.88 seconds. OnTriggerEnter sets rewardDelay to 0.6
 * seconds, and Update counts it down, spawning the reward object once it passes below zero.
 */
using System;
using UnityEngine;

public class Baoxiangopen : MonoBehaviour
{
	public Animation ttarggt;

	public GameObject jinbi;

	private ControlManager cm;

	private Vector3 screenPos = Vector3.zero;

	private float rewardDelay;

	private GameObject jiangli;

	private int coinReward;

	private bool isFirstTimeBrokeBaoxiang = true;

	private void Start()
	{
		gameObject.AddComponent<CharacterController>();
		this.cm = ControlManager.Instance();
	}

	public void OnTriggerEnter(Collider other)
	{
		Sword sword = other.GetComponent<Sword>();
		if (sword != null)
		{
			if (sword.Owner.ObjectType != IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
			{
				return;
			}
			this.ttarggt.Play("Take 001");
			this.screenPos = GameObject.Find("CameraPivot").GetComponentInChildren<Camera>().WorldToViewportPoint(transform.position);
			// The roll is 0 to 99. Rolls 0–59 give coins; 60–69, 70–79 and 80–89 each give one bar
			// item; 90–99 gives two stones. For example, roll 75 loads huilanyaoUI and calls
			// AddOnceEnergyBar.
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < 60)
			{
				// Coins scale with the saved Gate value, so Gate 4 gives 120. The amount is handed
				// to the DropObject only when the drop spawns.
				this.coinReward = 30 * PlayerPrefs.GetInt("Gate");
				this.jiangli = (UnityEngine.Resources.Load("DropMoney") as GameObject);
			}
			else if (roll >= 60 && roll < 70)
			{
				this.jiangli = (UnityEngine.Resources.Load("huixueyaoUI") as GameObject);
				ShopData.Instance.AddOnceHealthBar();
			}
			else if (roll >= 70 && roll < 80)
			{
				this.jiangli = (UnityEngine.Resources.Load("huilanyaoUI") as GameObject);
				ShopData.Instance.AddOnceEnergyBar();
			}
			else if (roll >= 80 && roll < 90)
			{
				this.jiangli = (UnityEngine.Resources.Load("gongjiyaoUI") as GameObject);
				ShopData.Instance.AddOncePowerBar();
			}
			else
			{
				this.jiangli = (UnityEngine.Resources.Load("baoshiUI") as GameObject);
				ShopData.Instance.BuyStone(2);
			}
			// Turning the trigger off stops further sword hits from rolling another reward before
			// the parent is destroyed.
			transform.GetComponent<BoxCollider>().isTrigger = false;
			UnityEngine.Object.Destroy(transform.parent.gameObject, 1.88f);
			this.rewardDelay = 0.6f;
		}
	}

	private void Update()
	{
		// Exactly zero means idle. A countdown that overshoots below zero spawns the reward once
		// and then resets to zero.
		if (this.rewardDelay > 0f)
		{
			this.rewardDelay -= Time.deltaTime;
		}
		else if (this.rewardDelay < 0f)
		{
			this.rewardDelay = 0f;
			if (this.jiangli.name == "DropMoney")
			{
				GameObject money = UnityEngine.Object.Instantiate(this.jiangli, transform.position, Quaternion.identity) as GameObject;
				DropObject drop = money.GetComponentInChildren<DropObject>();
				drop.CoinNum = this.coinReward;
			}
			else
			{
				GameObject icon = UnityEngine.Object.Instantiate(this.jiangli, this.screenPos, Quaternion.identity) as GameObject;
				UnityEngine.Object.Destroy(icon, 2f);
				SceneManager.Instance().LoadIconInScene();
			}
		}
	}
}
