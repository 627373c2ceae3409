/*
 * Runs the pause overlay. On Start it loads sensitivity, music, sound and aim hand into its
 * controls, frees the cursor and saves. Each control change writes its setting at once and
 * forwards to iPauseCallback. OnClose relocks the cursor, saves, resumes and destroys the overlay,
 * and OnExit saves and asks the callback to leave. iPauseCallback must be set before any handler
 * runs.
 */
using UnityEngine;

public class SnipUIPauseManager : MonoBehaviour {
	public IPauseCallback iPauseCallback;
	public UISlider sensitivitySlider;
	public SnipUISwitcher musicSwitcher;
	public SnipUISwitcher soundSwitcher;
	public SnipUISwitcher leftAimSwitcher;
	void Start(){
		sensitivitySlider.sliderValue=(float)GameSetting.GetInstance().playerConfiguration.sensitivity;
		musicSwitcher.mode=GameSetting.GetInstance().playerConfiguration.isMusicOn==true?SnipUISwitcher.MODE.UP:SnipUISwitcher.MODE.DOWN;
		soundSwitcher.mode=GameSetting.GetInstance().playerConfiguration.isSoundOn==true?SnipUISwitcher.MODE.UP:SnipUISwitcher.MODE.DOWN;
		leftAimSwitcher.mode=GameSetting.GetInstance().playerConfiguration.isLeftHandAim==true?SnipUISwitcher.MODE.UP:SnipUISwitcher.MODE.DOWN;
		Screen.showCursor=true;
		Screen.lockCursor=false;
		GameSetting.GetInstance().save();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The cursor is hidden and locked again before play resumes.
	/// </summary>
	public void OnClose(){

		Screen.showCursor=false;
		Screen.lockCursor=true;

		saveState();
		iPauseCallback.OnContinue();
		Destroy(gameObject);
	}

	public void OnExit(){
		saveState();
		iPauseCallback.OnExit();
	}
	/// <summary>
	/// Copies all four controls back into the configuration, where switcher UP means on, or left
	/// hand for aiming.
	/// </summary>
	private void saveState(){
		GameSetting.GetInstance().playerConfiguration.sensitivity=sensitivitySlider.sliderValue;
		GameSetting.GetInstance().playerConfiguration.isMusicOn=musicSwitcher.mode==SnipUISwitcher.MODE.UP?true:false;
		GameSetting.GetInstance().playerConfiguration.isSoundOn=soundSwitcher.mode==SnipUISwitcher.MODE.UP?true:false;
		GameSetting.GetInstance().playerConfiguration.isLeftHandAim=leftAimSwitcher.mode==SnipUISwitcher.MODE.UP?
			true:false;
		GameSetting.GetInstance().save();
	}

	/// <summary>
	/// Stores the slider's own value rather than val.
	/// </summary>
	public void OnUpdateSensitivity(float val){
		GameSetting.GetInstance().playerConfiguration.sensitivity=sensitivitySlider.sliderValue;
		iPauseCallback.OnUpdateSensitivity(val);
	}
	public void OnUpdateMusicState(bool isOn){
		GameSetting.GetInstance().playerConfiguration.isMusicOn=musicSwitcher.mode==SnipUISwitcher.MODE.UP?true:false;
		iPauseCallback.OnUpdateMusicState(isOn);
	}

	public void OnUpdateSoundState(bool isOn){
		GameSetting.GetInstance().playerConfiguration.isSoundOn=soundSwitcher.mode==SnipUISwitcher.MODE.UP?true:false;
		iPauseCallback.OnUpdateSoundState(isOn);
	}

	public void OnUpdateLeftHandAimState(bool isOn){
		GameSetting.GetInstance().playerConfiguration.isLeftHandAim=
			leftAimSwitcher.mode==SnipUISwitcher.MODE.UP?true:false;
		iPauseCallback.OnUpdateLeftHandAimState(isOn);
	}
}
