/*
 * Keeps a running hit-combo count and draws it as one to three digit sprites over a background
 * sprite. Each ChangeCombos call rebuilds the digits from the ComboNumber prefabs loaded in Start
 * and restarts a two-second window. Update counts that window down, and when it lapses the count
 * returns to zero and the sprites are hidden. Between hits, Update shrinks the visible sprites
 * frame by frame, and each hit resets them to full size. Every fiftieth hit also applies the
 * player's crystal bonuses through PlayerLogicManager.
 */
using UnityEngine;

public class Combos : MonoBehaviour {
	
	PlayerLogicManager pplmm;
	
	public PackedSprite under;
	public PackedSprite number1;
	public PackedSprite number2;
	public PackedSprite number3;
	/// <summary>
	/// Full sizes that every hit restores: Start sets 300×200 for the background and 72×72 for each
	/// digit. Update's shrink stops relative to underlocalwidth.
	/// </summary>
	float underlocalwidth;
	float underlocalheight;
	float number1localwidth;
	float number1localheight;
	
	float disTime=2.0f;
	
	
	int comboCount=0;
    /// <summary>
    /// Digit prefabs indexed by the digit they draw, so coms[7] is the one cloned to show a 7.
    /// </summary>
    GameObject[] coms=new GameObject[10];
	GameObject comNum1;
	GameObject comNum2;
	GameObject comNum3;
	
	private static Combos _instance = null;
	
	/// <summary>
	/// ChangeCombos sets at most one of these, and it tells Update how many digit sprites to shrink
	/// along with the background.
	/// </summary>
	bool isTwo;
	bool isThree;
	bool isOne;
	
	public GameObject attackEEfect;
	
	/// <summary>
	/// Finds the component on the object tagged Combos on first use and caches it, so that tagged
	/// object must exist in the scene.
	/// </summary>
	public static Combos Instance()
	{
		if(_instance==null)
		{
			GameObject go = GameObject.FindWithTag("Combos");
			_instance = go.GetComponent<Combos>(); 
			
		}
		return _instance;
	}
	
	// Use this for initialization
	void Start () {
		pplmm=PlayerLogicManager.Instance ();
		for(int i=0;i<10;++i)
		{
			coms[i]= Resources.Load("Others/ComboNumber"+i) as GameObject;
		}
		
		underlocalwidth=300.0f;
		underlocalheight=200.0f;
		
		number1localwidth=72.0f;
		number1localheight=72.0f;
		
	}
	// Update is called once per frame
	void Update () {
		
		// On timeout the counter resets and the sprites are hidden but not destroyed. The next hit
		// replaces the digits and unhides the background.
		disTime-=Time.deltaTime;
		if(disTime<0)
		{
			comboCount=0;
			isOne=false;
			isTwo=false;
			isThree=false;
			if(under)
			{
				under.Hide(true);
			}
			
			if(number1)
			{
				number1.Hide(true);
			}
			
			if(number2)
			{
				number2.Hide(true);
			}
			
			if(number3)
			{
				number3.Hide(true);
			}
			
			disTime=2.0f;
		}
		
		if(isTwo)
		{
			// Shrinks by 5% per frame until the background is under 60% of full width. From 300 it
			// reaches 179.6 after ten frames and then stays put. The early return also skips the
			// digits.
			if(under.width<underlocalwidth*0.6f)
			{
				return;
			}
			under.width=under.width*0.95f;
			under.height=under.height*0.95f;
			number1.width=number1.width*0.95f;
			number1.height=number1.height*0.95f;
			number2.width=number2.width*0.95f;
			number2.height=number2.height*0.95f;
			
			under.SetSize(under.width,under.height);
			number1.SetSize(number1.width,number1.height);
			number2.SetSize(number2.width,number2.height);
		}
		else if(isThree)
		{
			if(under.width<underlocalwidth*0.6f)
			{
				return;
			}
			under.width=under.width*0.95f;
			under.height=under.height*0.95f;
			number1.width=number1.width*0.95f;
			number1.height=number1.height*0.95f;
			number2.width=number2.width*0.95f;
			number2.height=number2.height*0.95f;
			number3.width=number3.width*0.95f;
			number3.height=number3.height*0.95f;
			
			under.SetSize(under.width,under.height);
			number1.SetSize(number1.width,number1.height);
			number2.SetSize(number2.width,number2.height);
			number3.SetSize(number3.width,number3.height);
		}
		else if(isOne)
		{
			if(under.width<underlocalwidth*0.6f)
			{
				return;
			}
			under.width=under.width*0.95f;
			under.height=under.height*0.95f;
			number1.width=number1.width*0.95f;
			number1.height=number1.height*0.95f;
			
			under.SetSize(under.width,under.height);
			number1.SetSize(number1.width,number1.height);
		}
	}
	
	public void ChangeCombos()
	{
		
		comboCount++;
		if(pplmm==null)
		{
			pplmm=PlayerLogicManager.Instance ();
		}
		// This test runs after the increment, so it fires on hits 50, 100, 150 and so on. The
		// attack buff needs both the crystal and an assigned effect prefab, and its effect is
		// destroyed after the same 8 seconds set as buff time. The heal adds a tenth of maximum
		// hit points.
		if( comboCount%50==0)
		{
			
			if(pplmm.hasIncreaseDamagecrystal)
			{
			if(attackEEfect)
			{
			GameObject buffEffect =GameObject.Instantiate (attackEEfect, pplmm.ThisTransform.position, Quaternion.identity) as GameObject;
			buffEffect.transform.parent = pplmm.ThisTransform;
			pplmm.increaseBuffTime=8;
			pplmm._hasAttackBuff = true;
			Destroy (buffEffect, 8);
			}
			}
			
			
			if(pplmm.hasRecoveryHealthcrystal)
			{
				pplmm.HitPoint+=pplmm._hitPointMax/10 ; 
			}
			
		}
		disTime=2.0f;
		if(comboCount>=10&&comboCount<100)
		{
			// For two digits, a count of 47 gives com1 = 7 at x 13 and com2 = 4 at x -13. The
			// sprite fields now point at the new clones, so Update shrinks the digits on screen.
			int com1=comboCount%100%10;
			int com2=comboCount/10;
			
			Destroy(comNum1.gameObject);
			if(comNum2)
			{
				Destroy(comNum2.gameObject);
			}
			comNum1=GameObject.Instantiate(coms[com1]) as GameObject;
			comNum1.transform.parent=transform;
			comNum1.transform.localPosition=new Vector3(13,30,0);
			comNum1.transform.localRotation=new Quaternion(0,0,0,1);
			number1=comNum1.GetComponent<PackedSprite>();
			
			under.SetSize(underlocalwidth,underlocalheight);
			number1.SetSize(number1localwidth,number1localheight);
			
			comNum2=GameObject.Instantiate(coms[com2]) as GameObject;
			comNum2.transform.parent=transform;
			comNum2.transform.localPosition=new Vector3(-13,30,0);
			comNum2.transform.localRotation=new Quaternion(0,0,0,1);
			number2=comNum2.GetComponent<PackedSprite>();
			number2.SetSize(number1localwidth,number1localheight);
			number2.Hide(false);
			
			isOne=false;
			isTwo=true;
			isThree=false;
			
		}
		else if(comboCount>=100 && comboCount<1000)
		{
			// For three digits, a count of 347 places the hundreds 3 at x -26, the tens (34 % 10 =
			// 4) at 0 and the ones 7 at 26.
			int com1=comboCount%100%10;
			int com2=comboCount/100;
			int com3=(comboCount/10)%10;
			
			Destroy (comNum1.gameObject);
			Destroy (comNum2.gameObject);
			
			if(comNum3)
			{
				Destroy (comNum3.gameObject);
			}
			comNum1=GameObject.Instantiate(coms[com1]) as GameObject;
			comNum1.transform.parent=transform;
			comNum1.transform.localPosition=new Vector3(26,30,0);
			comNum1.transform.localRotation=new Quaternion(0,0,0,1);
			number1=comNum1.GetComponent<PackedSprite>();
			
			under.SetSize(underlocalwidth,underlocalheight);
			number1.SetSize(number1localwidth,number1localheight);
			
			comNum2=GameObject.Instantiate(coms[com3]) as GameObject;
			comNum2.transform.parent=transform;
			comNum2.transform.localPosition=new Vector3(0,30,0);
			comNum2.transform.localRotation=new Quaternion(0,0,0,1);
			number2=comNum2.GetComponent<PackedSprite>();
			number2.SetSize(number1localwidth,number1localheight);
			number2.Hide(false);
			
			comNum3=GameObject.Instantiate(coms[com2]) as GameObject;
			comNum3.transform.parent=transform;
			comNum3.transform.localPosition=new Vector3(-26,30,0);
			comNum3.transform.localRotation=new Quaternion(0,0,0,1);
			number3=comNum3.GetComponent<PackedSprite>();
			number3.SetSize(number1localwidth,number1localheight);
			number3.Hide(false);
			
			isOne=false;
			isTwo=false;
			isThree=true;
		}
		else
		{
			// Counts 1 to 9 take this branch, and so do counts of 1000 or more, whose digit is
			// comboCount % 10 (0 for 1000).
			if(comNum1)
			{
				Destroy(comNum1.gameObject);
			}
			comNum1=GameObject.Instantiate(coms[comboCount%10]) as GameObject;
			comNum1.transform.parent=transform;
			comNum1.transform.localPosition=new Vector3(0,30,0);
			comNum1.transform.localRotation=new Quaternion(0,0,0,1);
			number1=comNum1.GetComponent<PackedSprite>();
			
			under.SetSize(underlocalwidth,underlocalheight);
			number1.SetSize(number1localwidth,number1localheight);
			
			under.Hide(false);
			number1.Hide(false);
			
			isOne=true;
			isTwo=false;
			isThree=false;
		}
		
	}
	
	void OnDestroy()
	{
		pplmm=null;
	}
}
