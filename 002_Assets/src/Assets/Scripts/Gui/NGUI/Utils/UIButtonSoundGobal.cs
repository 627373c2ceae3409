/*
 * When sound is on in the player configuration, a click sends messageName to the object named
 * UIBackgroundAudio. If that object is not found it sends the message to SnipUIManager instead,
 * and if neither exists nothing is sent.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/BRAVANIA UIButtonSoundGobal")]
public class UIButtonSoundGobal : MonoBehaviour {
	
	public string messageName;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
		
		if (GameSetting.GetInstance().playerConfiguration.isSoundOn) {
			GameObject background = GameObject.Find("UIBackgroundAudio");
			if (background != null) {
				background.SendMessage(messageName);
			} else {
				background = GameObject.Find("SnipUIManager");
				if (background != null) {
					background.SendMessage(messageName);
				}
			}
		}
	}
}
