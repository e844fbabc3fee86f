/*
 * Shows "+Max" on its own text. It then counts the number after the colon in Bar upward by one
 * every 0.05 seconds, and destroys itself after Max steps.
 */
using System;
using UnityEngine;

public class AutoHp : MonoBehaviour
{
	public int Max;

	public SpriteText Bar;

	public int time;

	private int startv;

	private int mcount;

	private string text = string.Empty;

	private void Start()
	{
		GetComponent<SpriteText>().Text = "+" + this.Max;
		this.mcount = 0;
		// Bar text without a colon leaves the count idle. With "HP:10" and Max 3, Bar ends at
		// "HP:13". A non-numeric part after the colon makes int.Parse throw.
		if (this.Bar.text.Split(new char[]
		{
			':'
		}).Length > 1)
		{
			this.text = this.Bar.text.Split(new char[]
			{
				':'
			})[0];
			this.startv = int.Parse(this.Bar.text.Split(new char[]
			{
				':'
			})[1]);
			Invoke("UpdateAddOne", 0f);
		}
	}

	public void UpdateAddOne()
	{
		this.startv++;
		this.Bar.Text = this.text + ":" + this.startv.ToString();
		this.mcount++;
		if (this.mcount >= this.Max)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		Invoke("UpdateAddOne", 0.05f);
	}
}
