/*
 * Shows the offer countdown inside a popup. Each frame it writes the remaining time as H:MM:SS
 * into timeLabel and destroys itself when the offer has not started or has expired. Call
 * updateData first to pick the payment and artwork from specialOffIndex. OnBuy then starts that
 * purchase unless isInstallFreedom is set, refreshes the top bar and closes the popup.
 */
using UnityEngine;
using System;

public class SpecialOffPopupController : MonoBehaviour 
{

	public UISprite sprite;
	public UILabel timeLabel;

	public GameEntry gameEntry;
	WeaponConfiguration.Payment payment;
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () {

		long currDay = System.DateTime.Now.ToLocalTime().Ticks / (long)10000000 / 60 / 60 / 24;
		// The tick strings are parsed as 100 ns units; dividing by 10,000,000 and then by 60, 60
		// and 24 compares whole days.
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
			GameObject.Destroy(this.gameObject);
			return;
		}

		long delta = GameSetting.GetInstance().playerConfiguration.specialOffDurationMin*60 - passed;
	
		if(delta < 0)
		{
			// Destroy waits until the end of the frame, so with delta set to zero the label still
			// shows 0:00:00 once.
			GameObject.Destroy(this.gameObject);
			delta = 0;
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
		

		timeLabel.text = hourStr+":"+minStr+":"+secStr;
		
	}

	public void updateData()
	{
		int oid = GameSetting.GetInstance().playerConfiguration.specialOffIndex;

		// An index past the table only logs an error and leaves payment as it was, so OnBuy with
		// no payment closes the popup without a purchase.
		if(oid < GameSetting.GetInstance().weaponConfiguration.specialOffPayments.Length)
		{
			payment = GameSetting.GetInstance().weaponConfiguration.specialOffPayments[oid];

			if(oid == 0)
			{
				sprite.spriteName = "2";
			}
			else
			{
				sprite.spriteName = "1";
			}


		}
		else
		{
			Debug.LogError("specialOffPayments index error:"+oid);
		}
	}
	public void OnBuy()
	{

		
		if(payment != null && !GameSetting.GetInstance().isInstallFreedom)
		{
			ThirdPartUtil.PurchasePay(payment.sku);
		}

		gameEntry.topBarLogic.updateUserInfo();

		GameObject.Destroy(this.gameObject);
	}

	public void OnClose()
	{
		
		GameObject.Destroy(this.gameObject);
	}


}
