/*
 * Runs the victory screen. Start grades the player by beHitCounter, spawns the matching grade
 * badge and credits coins scaled by level. Update then plays a timed reveal: the badge shrinks,
 * the coin icons appear and, when deadCounter is positive, a reward box is shown. Button handlers
 * advance the game and request an interstitial, and opening the box grants one random reward.
 */
using UnityEngine;

public class VictoryManager : MonoBehaviour
{
	#region inner data
	public GameObject surprise ;
	public GameObject suprisepoint;
	private GameObject Flevel;
	public UIButton box;
	public GameObject diamand;
	public GameObject bloodY;
	public GameObject energyY;
	public GameObject attackY;
	public SpriteText rewardValue;
	public SpriteText CoinValue;
	
	/// <summary>
	/// Seconds since the screen started; every reveal step in Update is keyed to this value.
	/// </summary>
	private float TimeLine;
	#endregion
	
	
	#region inpout data
	public Transform victorCoin;
	public Transform vc1;
	public Transform vc2;
	#endregion
	
	// Use this for initialization
	PlayerLogicManager pll;
	void Start () {
		
		pll = PlayerLogicManager.Instance();
		
		int gate = PlayerPrefs.GetInt("Gate");
		int scene = PlayerPrefs.GetInt("Scene");
		// Level index, e.g. Scene 2, Gate 3 gives level = 13.
		int level = (scene-1)*10 + gate;
		
		// Grades: 0–1 hits S (x10), 2–3 A (x8), 4–6 B (x6), 7–10 C (x5), over 10 D (x4). Coins =
		// multiplier * (50 + level), so S at level = 13 pays 630.
		if(pll.beHitCounter <= 1)
		{
			// The branch conditions cover every int value, so exactly one grade prefab is spawned
			// and Flevel is always assigned before Update reads it.
			Flevel = (GameObject)Instantiate(Resources.Load("Others/S"));
			Flevel.transform.parent = transform;
			Flevel.transform.localPosition = new Vector3(6.0f,76.0f,-1);
			int costValue = 10*(50+level);
			CoinValue.Text = costValue.ToString();
			ShopData.Instance.BuyCoin(costValue);

		}
		else if(pll.beHitCounter > 1 && pll.beHitCounter <= 3)
		{
			Flevel = (GameObject)Instantiate(Resources.Load("Others/A"));
			Flevel.transform.parent = transform;
			Flevel.transform.localPosition = new Vector3(6.0f,76.0f,-1);
			int costValue = 8*(50 + level);
			CoinValue.Text = costValue.ToString();
			ShopData.Instance.BuyCoin(costValue);
		}
		else if(pll.beHitCounter > 3 &&pll.beHitCounter <= 6)
		{
			Flevel = (GameObject)Instantiate(Resources.Load("Others/B"));
			Flevel.transform.parent = transform;
			Flevel.transform.localPosition = new Vector3(6.0f,76.0f,-1);
			int costValue = 6*(50 + level);
			CoinValue.Text = costValue.ToString();
			ShopData.Instance.BuyCoin(costValue);
		}
		else if(pll.beHitCounter > 6 && pll.beHitCounter <= 10)
		{
			Flevel = (GameObject)Instantiate(Resources.Load("Others/C"));
			Flevel.transform.parent = transform;
			Flevel.transform.localPosition = new Vector3(6.0f,76.0f,-1);
			int costValue = 5*(50 + level);
			CoinValue.Text = costValue.ToString();
			ShopData.Instance.BuyCoin(costValue);
		}
		else if(pll.beHitCounter > 10)
		{
			Flevel = (GameObject)Instantiate(Resources.Load("Others/D"));
			Flevel.transform.parent = transform;
			Flevel.transform.localPosition = new Vector3(6.0f,76.0f,-1);
			int costValue = 4*(50 + level);
			CoinValue.Text = costValue.ToString();
			ShopData.Instance.BuyCoin(costValue);
		}
		
		// Refreshes the scene icons after the coin credit.
		SceneManager.Instance().LoadIconInScene();
		
	}
	
	// Update is called once per frame
	void Update () {
		TimeLine += Time.deltaTime;
		// From 0.3 s the badge shrinks 5% per frame until its x scale is 1 or less, e.g. a scale
		// of 2 takes 14 frames (2 × 0.95^14 ≈ 0.98), so the speed depends on frame rate.
		if(TimeLine > 0.3f)
		{

			if(Flevel.transform.localScale.x>1.0f)
			{
				Flevel.transform.localScale *= 0.95f;
			}
		}
		
	
		// Re-activated every frame from 1 s until TimeLine is pushed negative.
		if(TimeLine > 1.0f)
		{
			victorCoin.active = true;
			vc1.active = true;
			vc2.active = true;
		}
		if(TimeLine >1.6f)
		{
			// Shows the box with all reward icons hidden; the hint marker is turned on only when
			// ShopData reports WhenFirstOpenBox as first.
			if(pll.deadCounter > 0)
			{
				surprise.SetActiveRecursively(true);
				diamand.active = false;
				bloodY.active = false;
				energyY.active = false;
				attackY.active = false;
				suprisepoint.SetActive( false);
				if (ShopData.Instance.IsFirst(TutorialName.WhenFirstOpenBox))
				{
					suprisepoint.SetActive( true);
				}
				rewardValue.Text = string.Empty;
			}
			else
			{
			    surprise.SetActiveRecursively(false);
			}
	
			
			// Drops TimeLine far below every threshold, so this block runs once and the shrinking
			// and icon activation also stop.
			TimeLine = -99999999999;
		}
	
	}
	
	void OnDestroy()
	{
		pll = null;
	}
	
	/// <summary>
	/// Advances to the next gate before going to the shop, then requests an interstitial with an
	/// empty string argument.
	/// </summary>
	void ClickShop()
	{
		GameGlobal.SetNextGate();
		GameGlobal.ReturnShop();
		AdEventHandler.Instance.ShowInterstitial("");
	}
	
	void ClickSkills()
	{
		GameGlobal.SetNextGate();
		GameGlobal.ReturnSkill();
		AdEventHandler.Instance.ShowInterstitial("");
	}
	
	/// <summary>
	/// Calls GameGlobal.Victory directly, without the SetNextGate call used by the shop and skill
	/// handlers.
	/// </summary>
	void ClickNext()
	{
		GameGlobal.Victory();
		AdEventHandler.Instance.ShowInterstitial("");
		
	}
	
	void ClickBoxPic()
	{
		// Disabling the box first keeps a second click from granting another reward.
		box.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		if(ControlManager.Instance().WhenFirstOpenBox())
		{
			suprisepoint.SetActive(false);
			// Random.Range with int arguments excludes the upper bound, so the first opening pays
			// 6 to 12 gems.
			int r = Random.Range(6,13);
			diamand.active = true;
			rewardValue.Text = "Gems : x " + r.ToString();
			ShopData.Instance.BuyStone(r);
			SceneManager.Instance().LoadIconInScene();
		}
		else
		{
			// Random.value picks one reward: 15 gems 5%, 10 gems 20%, then attack, health and
			// energy bars 25% each; e.g. 0.6 gives a health bar.
			float r = Random.value;
			if( r <= 0.05f)
			{
				diamand.active = true;
				rewardValue.Text = "Gems : x 15";
				ShopData.Instance.BuyStone(15);
				SceneManager.Instance().LoadIconInScene();
			}
			else if(r > 0.05f && r<=0.25f)
			{
				diamand.active = true;
				rewardValue.Text = "Gems : x 10";
				ShopData.Instance.BuyStone(10);
				SceneManager.Instance().LoadIconInScene();
			}
			else if(r>0.25f && r<=0.5f)
			{
				attackY.active = true;
				rewardValue.Text = "        x 1";
				ShopData.Instance.AddOncePowerBar();
				SceneManager.Instance().LoadIconInScene();
			}
			else if(r > 0.5f && r <=0.75f)
			{
				bloodY.active = true;
				rewardValue.Text = "        x 1";
				ShopData.Instance.AddOnceHealthBar();
				SceneManager.Instance().LoadIconInScene();
			}
			else
			{
				energyY.active = true;
				rewardValue.Text = "        x 1";
				ShopData.Instance.AddOnceEnergyBar();
				SceneManager.Instance().LoadIconInScene();
			}
		}
	}
	
}
