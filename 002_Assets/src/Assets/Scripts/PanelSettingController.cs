/*
 * A settings panel that binds three switches to stored flags in GameSetting. Start syncs each
 * switch to UP when its flag is on and DOWN when it is off. Each handler writes its flag back.
 * Sound and music are saved immediately, and sound also sets the NGUI volume to 1 or 0. Escape
 * closes the panel only once the tutorials are over.
 */
using UnityEngine;

public class PanelSettingController : MonoBehaviour
{

	public SnipUISwitcher notificationSwitcher;
	public SnipUISwitcher soundSwitch;
	public SnipUISwitcher musicSwitch;

	// Use this for initialization
	void Start ()
	{
		updateData ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && GameSetting.GetInstance ().isTutorialsOver) {
			OnClose ();
		}
	}

	public void updateData ()
	{
		notificationSwitcher.mode = GameSetting.GetInstance ().isNotification ? SnipUISwitcher.MODE.UP : SnipUISwitcher.MODE.DOWN;
		soundSwitch.mode = GameSetting.GetInstance ().playerConfiguration.isSoundOn ? SnipUISwitcher.MODE.UP : SnipUISwitcher.MODE.DOWN;
		musicSwitch.mode = GameSetting.GetInstance ().playerConfiguration.isMusicOn ? SnipUISwitcher.MODE.UP : SnipUISwitcher.MODE.DOWN;
	}
	
	public void OnUpdateNotification (bool isOn)
	{

		GameSetting.GetInstance ().isNotification = isOn;
		// Passes the new notification flag straight to the Android-side setting.
		AndroidUtil.SetNotificationEnable (GameSetting.GetInstance ().isNotification);

	}
	
	public void OnUpdateSound (bool isOn)
	{
		GameSetting.GetInstance ().playerConfiguration.isSoundOn = isOn;
		GameSetting.GetInstance ().save ();
		if (GameSetting.GetInstance ().playerConfiguration.isSoundOn) {
			NGUITools.soundVolume = 1;
		} else {
			NGUITools.soundVolume = 0;
		}
	}
	
	public void OnUpdateMusic (bool isOn)
	{
		GameSetting.GetInstance ().playerConfiguration.isMusicOn = isOn;
		GameSetting.GetInstance ().save ();
	}
	
	public void OnClose ()
	{
		Destroy (gameObject);
	}
}
