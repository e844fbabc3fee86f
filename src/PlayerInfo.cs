/*
 * Shows the player's experience, HP, damage and SP from the shop data in four text labels,
 * refreshed at Start or on request.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour {

	public SpriteText Exp;
	public SpriteText Hp;
	public SpriteText Damage;
	public SpriteText Sp;

	// Use this for initialization
	void Start () {
		UpdateData();
	}

	public void UpdateData(){
		PlayerData data = ShopData.Instance.GetPlayerInfo();
		Exp.Text = "EXP:" + data.EXP + "/" + data.UpgradEXP;
		Hp.Text = "HP:" + data.HP;
		Damage.Text = "DP:" + data.Damage;
		Sp.Text = "SP:" + data.SP;
	}

	public static void UpdatePlayerInfo(){
		// Needs an active object named PlayerInfo that carries this component.
		GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().UpdateData();
	}	
	
	// Update is called once per frame
	void Update () {
	
	}
}
