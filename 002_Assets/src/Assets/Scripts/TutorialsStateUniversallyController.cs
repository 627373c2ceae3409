/*
 * A generic tutorial step set up in the inspector. It finishes on a mask release when isMaskEvent
 * is set, and on a trigger click otherwise; both are forwarded by its TutorialsUIController.
 * Finishing saves the step, can send eventFuncName to the object named eventObjectName, and can
 * queue step state+1. It then fades its first child, restores the UI and destroys itself after 0.4
 * s.
 */
using UnityEngine;

public class TutorialsStateUniversallyController : TutorialsBase {

	public int state;
	public bool isMaskEvent;
	public string eventObjectName;
	public string eventFuncName;
	public bool shouldLoadNextState;
	public float loadNextStateDelay;
	
	// Use this for initialization
	void Start () {
		// Makes this step the receiver of the UI controller's forwarded mask and click messages.
		controller.eventObject = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMaskRelease() {
		
		
		if (isMaskEvent && enabled) {
			playerTutorialsController.OnStateOver(state);
			if (eventObjectName != null && eventObjectName.Length > 0 && eventFuncName != null && eventFuncName.Length > 0) {
				GameObject.Find(eventObjectName).SendMessage(eventFuncName);
			}
			if (shouldLoadNextState) {
				// Adds 0.2 s to the configured delay; for example, a loadNextStateDelay of 1
				// spawns the next step 1.2 s later.
				playerTutorialsController.loadTutorialsState(state+1, loadNextStateDelay + 0.2f);
			}
			TweenAlpha tw = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
			tw.duration = 0.35f;
			tw.from = 1.0f;
			tw.to = 0.0f;
			
			controller.ShowMaskDisappear();
			// Disabling stops a second release or click from finishing again while the 0.35 s fade
			// and 0.4 s destroy delay run.
			enabled = false;
			
			Destroy(gameObject, 0.4f);
			
		}
	}
	
	public void OnTriggerClick() {
		if (!isMaskEvent && enabled) {
			playerTutorialsController.OnStateOver(state);
			if (eventObjectName != null && eventObjectName.Length > 0 && eventFuncName != null && eventFuncName.Length > 0) {
				GameObject.Find(eventObjectName).SendMessage(eventFuncName);
			}
			
			if (shouldLoadNextState) {
				playerTutorialsController.loadTutorialsState(state+1, loadNextStateDelay + 0.2f);
			}
			
			TweenAlpha tw = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
			tw.duration = 0.35f;
			tw.from = 1.0f;
			tw.to = 0.0f;
			
			controller.ShowMaskDisappear();
			enabled = false;
			
			Destroy(gameObject, 0.4f);
		}
	}
}
