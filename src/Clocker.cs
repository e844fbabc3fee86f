/*
 * Counts down a reward cooldown in whole seconds, shows it on minute and second labels, and keeps
 * it across sessions in PlayerPrefs. SaveTime runs on destroy or pause and stores the seconds left
 * plus the current time as seconds since baseTime. LoadTime runs on start or resume and subtracts
 * the seconds passed since that save. At zero, TimeOverHandler hides the clock, shows freeText and
 * halts Update until StartTimer restarts the count from rewardTime.
 */
using UnityEngine;
using System;

public class Clocker : MonoBehaviour {

	public SpriteText lblMinute;
	public SpriteText lblSecond;
	public GameObject clockerObj;
	public GameObject freeText;

	private int minute;
	private int second;
	public int rewardTime = 120;
	private int totalSeconds;

	private float timer;
	private bool isTimeOver;
	private int timeLeft;
	DateTime baseTime = new DateTime (2015, 1, 1);

	public string TIME_RECORD="TimeRecord";
	public string TIME_LEFT="TimeLeft";

	void Start () {
		LoadTime ();
	}

	void Update () {
		if (isTimeOver) 
		{
			return;
		}
		timer += Time.smoothDeltaTime;
		if (timer > 1f) 
		{
			// Resetting to zero drops the part above one second, so each tick takes slightly more
			// than a second.
			timer = 0f;
			timeLeft--;
			if(timeLeft <= 0)
			{
				TimeOverHandler();
			}
			else
			{
				TimeFormat(timeLeft);
			}
		}
	}

	void OnDestroy()
	{
		SaveTime ();
	}

	void LoadTime()
	{
		DateTime now = System.DateTime.Now;//当前时间纪录下来
		long pasttime=PlayerPrefs.GetInt(TIME_RECORD);
		long timeN=(long)new TimeSpan (now.Ticks- baseTime.Ticks).TotalSeconds;
		
		int secondsAway = (int)(timeN - pasttime);
		// Example: 100 seconds saved and 30 seconds away gives 70, shown as 01:10. With no saved
		// keys both reads give 0, so the large gap ends the timer at once.
		timeLeft = PlayerPrefs.GetInt (TIME_LEFT) - secondsAway;
		if (timeLeft <= 0) 
		{
			TimeOverHandler();
		} 
		else 
		{
			TimeFormat(timeLeft);
			timer = 0f;
			freeText.SetActive(false);
		}
	}

	public void SaveTime()
	{

		PlayerPrefs.SetInt (TIME_LEFT, timeLeft);

		DateTime now = System.DateTime.Now;//当前时间纪录下来
		long timeN=(long)new TimeSpan (now.Ticks- baseTime.Ticks).TotalSeconds;
		PlayerPrefs.SetInt (TIME_RECORD, (int)timeN);
		
	}

	void OnApplicationPause(bool ispause)
	{
		if(ispause){
			SaveTime ();
		}else{
			LoadTime();
		}
	}

	private void TimeFormat(int leftTime)
	{
		// Hours are dropped, so 3725 seconds shows minute 2 and second 5; each label is rewritten
		// only when its value changes.
		int m = timeLeft%3600/60;
		int s = timeLeft % 60;
		if(m != minute)
		{
			minute = m;
			lblMinute.Text = minute.ToString("00");

		}
		if (s != second) {
			second = s;
			lblSecond.Text = second.ToString("00");
		}
	}

	private void TimeOverHandler()
	{
		timeLeft = 0;
		clockerObj.SetActive (false);
		isTimeOver = true;
		freeText.SetActive (true);
	}

	public void StartTimer()
	{
		timeLeft = rewardTime;
		isTimeOver = false;
		clockerObj.SetActive (true);
		TimeFormat (timeLeft);
		freeText.SetActive (false);
	}

	public bool isClockerOver()
	{
		return isTimeOver;
	}
}
