/*
 * At start, writes one randomly chosen entry of tipstext into this object's SpriteText.
 */
using UnityEngine;

public class TipRandom : MonoBehaviour {

	public string[] tipstext;
	// Use this for initialization
	void Start () {
		this.GetComponent<SpriteText>().Text=
			tipstext[UnityEngine.Random.Range(0, tipstext.Length)];
	}
}
