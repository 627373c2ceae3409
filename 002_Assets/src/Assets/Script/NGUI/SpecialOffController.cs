/*
 * Each frame recomputes the offer countdown from tick strings in the player configuration and
 * writes it as H:MM:SS into content. It deactivates the object when the offer was bought today or
 * later, has not started yet, or has run out.
 */
using UnityEngine;
using System;

public class SpecialOffController : MonoBehaviour {

	public UILabel content;
	public GameEntry gameEntry;
	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update () {
		// Ticks are 100 ns units, so dividing by 10,000,000 gives seconds, and then dividing by
		// 60, 60 and 24 gives whole days for the comparison.
		long currDay = System.DateTime.Now.ToLocalTime().Ticks / (long)10000000 / 60 / 60 / 24;
		long lastDay = long.Parse(GameSetting.GetInstance().playerConfiguration.lastSpecialOffBuyTime) / (long)10000000 / 60 / 60 / 24;
		if(lastDay >= currDay)
		{
			this.gameObject.SetActive(false);
		}

		long currsec = System.DateTime.Now.ToLocalTime().Ticks / (long)10000000;
		long startsec = long.Parse(GameSetting.GetInstance().playerConfiguration.specialOffStartTime) / (long)10000000;
		long passed = currsec - startsec;

		if(passed < 0)
		{
			Debug.Log("passed<0:" + passed);
			this.gameObject.SetActive(false);
			return;
		}
		
		// Example: a 120-minute offer with passed = 3700 leaves 3500 s, which shows as 0:58:20;
		// minutes and seconds are padded to two digits, hours are not.
		long delta = GameSetting.GetInstance().playerConfiguration.specialOffDurationMin*60 - passed;
		
		if(delta < 0)
		{
			Debug.Log("delta<0:" + delta +" passed:" + passed);
			this.gameObject.SetActive(false);
			delta = 0;
			return;
		}

		int hour = 0;
		int min = 0;
		int sec = 0;
		if(delta > 0)
		{
			hour = (int)(delta / 60 /60);
			min = (int)(delta / 60 % 60);
			sec = (int)(delta % 60);
		}
		
		string hourStr = hour.ToString();
		string minStr = min.ToString();
		string secStr = sec.ToString();
		
		if(minStr.Length == 1)
		{
			minStr = "0" + minStr;
		}
		if(secStr.Length == 1)
		{
			secStr = "0" + secStr;
		}
		
		
		content.text = hourStr + ":" + minStr + ":" + secStr;
		
	}
}
