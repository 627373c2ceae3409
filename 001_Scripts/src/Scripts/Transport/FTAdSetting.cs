/*
 * Fetches ad configuration for this app's package name and stores it in the static FTAdSetting
 * fields; vName then picks a video ad network from the loaded weights. LoadCoroutine runs as a
 * coroutine: isDone is false while it runs and becomes true again when the request ends, whether
 * or not parsing succeeded. Values the parse does not reach keep their defaults or earlier values,
 * and vName reads whatever is there when it is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Lantevan.Transport
{
	public class FTAdSettingTransport
	{ 
		private static Dictionary<string, int> _counts;

		/// <summary>
		/// The package name is appended to this base to form the request.
		/// </summary>
		public static string BASE_URL = "http://ads.example:8080/ads-server/felad?pname=";

		private char[] lineSeparator = new char[] { '\n' };
		private char[] fieldSeparator = new char[] { ';' };
		private char[] keyValueSeparator = new char[] { ':' };
		private char[] priorSeparator = new char[] { '-' };

		private bool _isDone = true;

		public IEnumerator LoadCoroutine()
		{
			Debug.Log("start load FTAdSettingTransport");
			_isDone = false;
			WWW www = new WWW(BASE_URL + PlatformUtil.packageName);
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
					// Empty lines are dropped before indexing, so the positions read below count
					// non-empty lines only.
					string[] lines = www.text.Split(lineSeparator, StringSplitOptions.RemoveEmptyEntries);
					this.ParseLine1(lines[0]);
					// Takes the second colon-separated piece of the line, so for "key: value" the
					// ID is "value".
					FTAdSetting.admobID = lines[2].Split(this.keyValueSeparator, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
					// Invariant culture makes '.' the decimal point whatever the device locale.
					FTAdSetting.offerwall_tapjoy_per = float.Parse(lines[3].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
					FTAdSetting.offerwall_sponsorpay_per = float.Parse(lines[3].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
					FTAdSetting.cutoff = lines[4].Trim();
					FTAdSetting.ad_ftgames_per = float.Parse(lines[5].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
					FTAdSetting.ad_chartboost_per = float.Parse(lines[5].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
					FTAdSetting.ad_applovin_per = float.Parse(lines[5].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries)[2], CultureInfo.InvariantCulture);
					// The video network line is optional. For example, "0.2;0.3;0.1;0.4;B-3" sets
					// the four weights and gives network B priority while the times passed to
					// vName is up to 3.
					if (lines.Length > 7)
					{
						string[] values = lines[7].Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries);
						if (values.Length >= 4)
						{
							FTAdSetting.v_vungle = float.Parse(values[0], CultureInfo.InvariantCulture);
							FTAdSetting.v_adcolony = float.Parse(values[1], CultureInfo.InvariantCulture);
							FTAdSetting.v_applovin = float.Parse(values[2], CultureInfo.InvariantCulture);
							FTAdSetting.v_chartboost = float.Parse(values[3], CultureInfo.InvariantCulture);
							if (values.Length >= 5)
							{
								string[] priorParts = values[4].Split(this.priorSeparator, StringSplitOptions.RemoveEmptyEntries);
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
			// The prior name overrides the roll while times is at most v_prior_times; an unknown
			// letter falls through to the roll.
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
			// The roll is checked against cumulative thresholds. With weights 0.2, 0.3 and 0.1, a
			// roll of 0.45 is not below 0.2 but is below 0.5, so adcolony is chosen. Any roll at
			// or above the sum of the first three weights gives chartboost, whose own weight is
			// not read here.
			float roll = UnityEngine.Random.Range(0f, 1f);
			if (roll < FTAdSetting.v_vungle)
			{
				return "vungle";
			}
			if (roll < FTAdSetting.v_vungle + FTAdSetting.v_adcolony)
			{
				return "adcolony";
			}
			if (roll < FTAdSetting.v_vungle + FTAdSetting.v_adcolony + FTAdSetting.v_applovin)
			{
				return "applovin";
			}
			return "chartboost";
		}

		private void ParseLine1(string line1)
		{
			// Field 0 switches ads on and field 2 switches the local offerwall on, each only for
			// the exact text "1". Field 1 is not read, and missing fields leave the flags
			// unchanged.
			string[] fields = line1.Split(this.fieldSeparator, StringSplitOptions.RemoveEmptyEntries);
			if (fields.Length > 0)
			{
				FTAdSetting.isEnableAd = (fields[0].Trim() == "1");
			}
			if (fields.Length > 2)
			{
				FTAdSetting.isEnableOfferwallLocal = (fields[2].Trim() == "1");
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

	/// <summary>
	/// Process-wide ad settings; the defaults stay in place for anything a load does not set.
	/// </summary>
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

		/// <summary>
		/// Lists only the admob ID, cutoff, and the offerwall and ad percentages; the flags and
		/// video settings are not included.
		/// </summary>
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
