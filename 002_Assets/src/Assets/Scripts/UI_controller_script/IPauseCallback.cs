/// <summary>
/// Callbacks for continue, exit, and sensitivity, music, sound and left-hand aim changes.
/// </summary>
public interface IPauseCallback {
	void OnContinue();
	void OnExit();
	void OnUpdateSensitivity(float val);
	void OnUpdateMusicState(bool isOn);
	void OnUpdateSoundState(bool isOn);
	void OnUpdateLeftHandAimState(bool isOn);
}
