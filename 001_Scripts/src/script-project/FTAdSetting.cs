using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lantevan.Transport
{
	public class FTAdSettingTransport
	{ 
		private static Dictionary<string, int> _counts;

		public static string BASE_URL = "http://ads.example:8080/ads-server/felad?pname=";

		private char[] separator1 = new char[] { '\n' };
		private char[] separator2 = new char[] { ';' };
		private char[] separator3 = new char[] { ':' };
		private char[] separator4 = new char[] { '-' };

		private bool _isDone = true;

		public IEnumerator LoadCoroutine()
		{
			Debug.Log("start load FTAdSettingTransport");
			_isDone = false;
			WWW www = new WWW(BASE_URL + "com.lantevan.sniperzombie");
			yield return www;
			// Check if we failed to send
			if (www.error != null)
			{
				Debug.Log(www.error);
			}
			else
			{
				try
				{
					string text = www.text;
					string[] array = text.Split(separator1, StringSplitOptions.RemoveEmptyEntries);
					this.ParseLine1(array[0]);
					FTAdSetting.admobID = array[2].Split(this.separator3, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
					FTAdSetting.offerwall_tapjoy_per = float.Parse(array[3].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries)[0], System.Globalization.CultureInfo.InvariantCulture);
					FTAdSetting.offerwall_sponsorpay_per = float.Parse(array[3].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries)[1], System.Globalization.CultureInfo.InvariantCulture);
					FTAdSetting.cutoff = array[4].Trim();
					FTAdSetting.ad_ftgames_per = float.Parse(array[5].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries)[0], System.Globalization.CultureInfo.InvariantCulture);
					FTAdSetting.ad_chartboost_per = float.Parse(array[5].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries)[1], System.Globalization.CultureInfo.InvariantCulture);
					FTAdSetting.ad_applovin_per = float.Parse(array[5].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries)[2], System.Globalization.CultureInfo.InvariantCulture);
					if (array.Length > 7)
					{
						string[] values = array[7].Split(this.separator2, StringSplitOptions.RemoveEmptyEntries);
						if (values.Length >= 4)
						{
							FTAdSetting.v_vungle = float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
							FTAdSetting.v_adcolony = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
							FTAdSetting.v_applovin = float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);
							FTAdSetting.v_chartboost = float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture);
							if (values.Length >= 5)
							{
								string[] priorParts = values[4].Split(this.separator4, StringSplitOptions.RemoveEmptyEntries);
								if (priorParts.Length == 2)
								{
									FTAdSetting.v_prior_name = priorParts[0];
									FTAdSetting.v_prior_times = int.Parse(priorParts[1]);
								}
							}
						}
					}

					Debug.Log(FTAdSetting.ToString());
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}
			}
			_isDone = true;
		}

		public static string vName(int times)
		{
			Debug.Log("FTAdSetting.v_vungle:" + FTAdSetting.v_vungle);
			Debug.Log("FTAdSetting.v_adcolony:" + FTAdSetting.v_adcolony);
			Debug.Log("FTAdSetting.v_applovin:" + FTAdSetting.v_applovin);
			Debug.Log("FTAdSetting.v_chartboost:" + FTAdSetting.v_chartboost);
			Debug.Log("FTAdSetting.v_prior_name:" + FTAdSetting.v_prior_name);
			Debug.Log("FTAdSetting.v_prior_times:" + FTAdSetting.v_prior_times);
			if (FTAdSetting.v_vungle == 0 && FTAdSetting.v_adcolony == 0 && FTAdSetting.v_applovin == 0 && FTAdSetting.v_chartboost == 0)
			{
				return "adcolony";
			}
			if (FTAdSetting.v_prior_times > 0 && times <= FTAdSetting.v_prior_times)
			{
				switch (FTAdSetting.v_prior_name)
				{
					case "A":
						return "vungle";
					case "B":
						return "adcolony";
					case "C":
						return "applovin";
					case "D":
						return "chartboost";
					default:
						break;
				}
			}
			float num = UnityEngine.Random.Range(0f, 1f);
			if (num < FTAdSetting.v_vungle)
			{
				return "vungle";
			}
			if (num < FTAdSetting.v_vungle + FTAdSetting.v_adcolony)
			{
				return "adcolony";
			}
			if (num < FTAdSetting.v_vungle + FTAdSetting.v_adcolony + FTAdSetting.v_applovin)
			{
				return "applovin";
			}
			return "chartboost";
		}

		private void ParseLine1(string line1)
		{
			string[] array = line1.Split(this.separator2, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length > 0)
			{
				FTAdSetting.isEnableAd = (array[0].Trim() == "1");
			}
			if (array.Length > 2)
			{
				FTAdSetting.isEnableOfferwallLocal = (array[2].Trim() == "1");
			}
		}

		public bool isDone
		{
			get
			{
				return this._isDone;
			}
		}
	}

	public static class FTAdSetting
	{ 

		public static string admobID;

		public static string cutoff = "ERROR";

		public static float offerwall_tapjoy_per = 1f;

		public static float offerwall_sponsorpay_per;

		public static float ad_ftgames_per = 1f;

		public static float ad_chartboost_per;

		public static float ad_applovin_per;

		public static bool isEnableAd = true;

		public static bool isEnableOfferwallLocal = true;

		public static float v_vungle;

		public static float v_adcolony;

		public static float v_applovin;

		public static float v_chartboost;

		public static int v_prior_times;

		public static string v_prior_name;

		public static string ToString()
		{
			return string.Concat(new object[]
				{
          "admobID:",
          FTAdSetting.admobID,
          "\ncutoffstring:",
          FTAdSetting.cutoff,
          "\nTJ_per:",
          FTAdSetting.offerwall_tapjoy_per,
          "\nSP_per:",
          FTAdSetting.offerwall_sponsorpay_per,
          "\nftgames_per:",
          FTAdSetting.ad_ftgames_per,
          "\nchartboost_per:",
          FTAdSetting.ad_chartboost_per,
          "\napplovin_per:",
          FTAdSetting.ad_applovin_per
        });
		}
	}
}
