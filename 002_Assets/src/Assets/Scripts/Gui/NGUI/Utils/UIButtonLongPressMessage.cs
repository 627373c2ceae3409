/*
 * Sends functionName to target when this object is held pressed for more than two seconds. OnPress
 * records the press time and clears it on release, and Update checks the elapsed time.
 */
using UnityEngine;

public class UIButtonLongPressMessage : MonoBehaviour {

	public GameObject target;
	public string functionName;
	private float  pressTime = -1;
	
	// Use this for initialization
	void Start () {
		pressTime = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time is used, so timeScale does not affect it. Resetting pressTime fires the
		// message once per hold, and ignoreNextClick stops UIButtonMessage from also acting on the
		// release.
		if (pressTime > 0 && Time.realtimeSinceStartup - pressTime > 2) {
			pressTime = -1;
			if (target != null && functionName != null) {
				target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			
			UIButtonMessage buttonMessage = GetComponent<UIButtonMessage>();
			if (buttonMessage) {
				buttonMessage.ignoreNextClick = true;
			}
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled) {
			if (isPressed) {
				pressTime = Time.realtimeSinceStartup;
			} else {
				pressTime = -1;
			}
		}
	}
}
