/*
 * Gates free coins behind the Clocker cooldown and a loaded ad. GetFreeCoins shows the REWARD_COIN
 * ad and restarts the cooldown only when the clock is over and an ad is loaded; otherwise it shows
 * freeCoinTip. GiveReward waits one second, adds freeCoinNum coins through ShopInit, shows
 * getFreeCoinTip and plays the buy sound.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreeCoinManager : MonoBehaviour {

	public static FreeCoinManager Instance;
	public int freeCoinNum;
	public Clocker clocker;
	public GameObject freeCoinTip;
	public GameObject getFreeCoinTip;


	void Awake()
	{
		Instance = this;
	}

	public void GetFreeCoins()
	{
		if (clocker.isClockerOver ()) 
		{
			if(AdEventHandler.Instance.IsLoaded())
    		{
				AdEventHandler.Instance.ShowInterstitial(AdEventHandler.REWARD_COIN);
				clocker.StartTimer();
			} 
			else 
			{
				freeCoinTip.SetActive(true);
			}
			
		} 
		else 
		{
			freeCoinTip.SetActive(true);	
		}
	}

	public void CloseFreeCoinTip()
	{
		freeCoinTip.SetActive (false);
	}

	public void CloseGetFreeCoinTip()
	{
		getFreeCoinTip.SetActive (false);
	}

	public void GiveReward()
	{
		StartCoroutine (DelayAction (1f, () => {
			ShopInit.Instance.BuyCoin(freeCoinNum);	
			getFreeCoinTip.SetActive(true);
			ShopInit.Instance.SoundBuy.Play();
		}));
	}


	/// <summary>
	/// Waits delaytime seconds of scaled game time, then runs callback once.
	/// </summary>
	private IEnumerator DelayAction(float delaytime,Action callback)
	{
		yield return new WaitForSeconds (delaytime);
		callback.Invoke ();
	}
}
