/*
 * Block bars for HP (11 blocks), energy (10) and experience (9). Each change method converts a
 * value into a block count, floor(value) + 1, or 0 for exactly 0, and then activates or
 * deactivates _*BarUp objects to match. HP and energy track how many blocks are lit, so they can
 * grow or shrink. Experience only lights blocks or clears them all. Start scales the HUD by screen
 * height / 768 and moves it to (-width/2, height/2, 500).
 */
using UnityEngine;

public class HUD : MonoBehaviour {
	
	public Transform[] _hpBarUp;
	public Transform[] _energyBarUp;
	public Transform[] _expBarUp;
	
		
	public SpriteText LevelText;
	
	public int currentHpBlockageNum=11;
	public int currenEnergyBlockageNum=10;
	public int currentExpBlockageNum =9;
	
	int needHpBlockageNum=0;
	int needEnergyBlockageNum=0;
	int needExpBlockageNum=0;
	
	
	// Use this for initialization
	void Start () {
		float h=Screen.height;
		transform.localScale=new Vector3(h/768,h/768,transform.localScale.z);
		transform.position=new Vector3(-Screen.width/2,Screen.height/2,500);
		
		LevelText.Text=ShopData.Instance.GetLevel()+"";
	}
	
	//直接设置到目标值 开启显示
	public void changeHpValue(float toTarget)
	{
		if(toTarget ==0)
			needHpBlockageNum = 0;
		
		else
		needHpBlockageNum = Mathf.FloorToInt(toTarget) + 1 ;
		int count=needHpBlockageNum;
		// Growing requires a count of 11 or less. For example, 4.3 gives 5 blocks, and from 11 the
		// else branch turns off indices 10 down to 5. Counts of 12 or more change nothing.
		if(count> currentHpBlockageNum && count<12)
		{
			for(int i=0 ; i< count ; ++i)
			{
				if(!_hpBarUp[i].gameObject.activeSelf)
					{_hpBarUp[i].gameObject.SetActive(true);}
			}
			currentHpBlockageNum = count;
		}
		else if (count < currentHpBlockageNum)
		{
			for(int i=0; i<currentHpBlockageNum-count; ++i)
			{
				_hpBarUp[currentHpBlockageNum-i-1].gameObject.SetActive(false);
			}
			currentHpBlockageNum = count;
		}
	}
	
	/// <summary>
	/// Restores the full 11-block state. currentHpBlockageNum must match what is lit, because
	/// changeHpValue turns blocks off by counting down from it.
	/// </summary>
	public void setHpValue()
	{
		currentHpBlockageNum=11;
		for(int i=0; i<_hpBarUp.Length; ++i)
				{
					if(!_hpBarUp[i].gameObject.activeSelf)
					{_hpBarUp[i].gameObject.SetActive(true);}
					
				}
	}
	
	//直接设置到目标值 开启显示
	public void changeExpValue(float toTarget)
	{
		if(toTarget ==0)
			needExpBlockageNum= 0;
		
		else
		needExpBlockageNum= Mathf.FloorToInt(toTarget) + 1 ;
		int count=needExpBlockageNum;
		// Counts of 10 or more change nothing, and a lower nonzero value leaves higher blocks as
		// they were.
		if(count> 0 && count<10)
		{
			for(int i=0 ; i< count ; ++i)
			{
				if(!_expBarUp[i].gameObject.activeSelf)
					{_expBarUp[i].gameObject.SetActive(true);}
			}
		}
		else if (count == 0)
		{
			for(int i=0; i<9; ++i)
			{
				_expBarUp[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void changeEnergyValue(float toTarget)
	{
		if(toTarget ==0)
			needEnergyBlockageNum = 0;
		
		else
		needEnergyBlockageNum = Mathf.FloorToInt(toTarget) + 1 ;
		int count=needEnergyBlockageNum;
		if(count > currenEnergyBlockageNum && count < 11)
		{
			for(int i=0 ; i< count ; ++i)
			{
				if(!_energyBarUp[i].gameObject.activeSelf)
					{_energyBarUp[i].gameObject.SetActive(true);
					}
			}
			currenEnergyBlockageNum = count;
		}
		else if (count <currenEnergyBlockageNum )
		{
			for(int i=0; i<currenEnergyBlockageNum-count; ++i)
			{
				_energyBarUp[currenEnergyBlockageNum-i-1].gameObject.SetActive(false);
			}
			currenEnergyBlockageNum = count;
		}
	}
	
	public void setEnergyValue()
	{
		currenEnergyBlockageNum=10;
		for(int i=0; i<_energyBarUp.Length; ++i)
				{
					if(!_energyBarUp[i].gameObject.activeSelf)
					{_energyBarUp[i].gameObject.SetActive(true);}
				}
	}
}
