using UnityEngine;

/// <summary>
/// The shop's coin and gem labels.
/// </summary>
public class MoneyBar : MonoBehaviour {

	public SpriteText CoinNum;
	public SpriteText StoneNum;

	void Start () {
		CoinNum.Text = ShopData.Instance.GetCoin().ToString();
		StoneNum.Text = ShopData.Instance.GetStone().ToString();
	}
}
