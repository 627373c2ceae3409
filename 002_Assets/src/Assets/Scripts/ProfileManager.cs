/*
 * Fills the profile view with level, level progress and combat counts from the player
 * configuration. This happens only in Start, so the values do not refresh while the view stays
 * open. Two handlers open the store listing and send mail.
 */
using UnityEngine;

public class ProfileManager : MonoBehaviour
{

	public UILabel level;
	public UISlider levelRateProgress;
	public UILabel missions;
	public UILabel kills;
	public UILabel deaths;
	public UILabel headshots;
	// Use this for initialization
	void Start ()
	{
		updateData ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void updateData ()
	{
		level.text = GameSetting.GetInstance ().playerConfiguration.GetLevel ().ToString ();
		// GetLevelRate is used directly as the slider position, which NGUI shows as a 0 to 1 fill.
		levelRateProgress.sliderValue = GameSetting.GetInstance ().playerConfiguration.GetLevelRate ();
		missions.text = GameSetting.GetInstance ().playerConfiguration.completeMissionsCount.ToString ();
		kills.text = GameSetting.GetInstance ().playerConfiguration.killZombieCount.ToString ();
		deaths.text = GameSetting.GetInstance ().playerConfiguration.deaths.ToString ();
		headshots.text = GameSetting.GetInstance ().playerConfiguration.shootHeadCount.ToString ();
	}

	public void OnRateUs ()
	{
		Application.OpenURL ("market://details?id=com.lantevan.sniperzombie");
	}

	public void OnMail ()
	{
		ThirdPartUtil.SendMail ();
	}
}
