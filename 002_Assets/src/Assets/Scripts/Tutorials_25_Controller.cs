/*
 * Step 25 waits for the player to set sensitivity on the pause menu's slider. It adds release
 * hooks to the slider and its thumb on the object named PauseUI_C. A release with saved
 * sensitivity above 0.4 removes both hooks, saves the step, queues step 26 after 0.35 s, fades
 * out, restores the UI, resets sensitivity to 0.5 and destroys the step.
 */
using UnityEngine;

public class Tutorials_25_Controller : TutorialsBase {

	public SnipUIPauseManager pauseManager;
	private UIButtonMessage message;
	private UIButtonMessage messageThumb;
	// Use this for initialization
	void Start () {

		controller.eventObject = gameObject;
		pauseManager = GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>();
		
		message = pauseManager.sensitivitySlider.gameObject.AddComponent<UIButtonMessage>();
		message.trigger = UIButtonMessage.Trigger.OnRelease;
		message.target = gameObject;
		message.functionName = "OnRegionClick";
		
		messageThumb = pauseManager.sensitivitySlider.thumb.gameObject.AddComponent<UIButtonMessage>();
		messageThumb.trigger = UIButtonMessage.Trigger.OnRelease;
		messageThumb.target = gameObject;
		messageThumb.functionName = "OnRegionClick";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnRegionClick() {
		Debug.Log("OnRegionClick");
		// A release at 0.4 or below does nothing, so the player can keep adjusting the slider
		// until the check passes.
		if (enabled && GameSetting.GetInstance().playerConfiguration.sensitivity > 0.4f) {

			Destroy(message);
			Destroy(messageThumb);
			playerTutorialsController.OnStateOver(25);
			playerTutorialsController.loadTutorialsState(26, 0.35f);
			
			TweenAlpha tw = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
			tw.duration = 0.35f;
			tw.from = 1.0f;
			tw.to = 0.0f;
			
			controller.ShowMaskDisappear();
			enabled = false;
		
			GameSetting.GetInstance().playerConfiguration.sensitivity = 0.5;
			
			Destroy(gameObject, 0.4f);
		}

	}
}
