/*
 * Step 18. The first mask release waits 2 s, then saves step 18 and queues step 19 to spawn 0.2 s
 * later. It then fades the first child, restores the UI and destroys this step after 0.4 s.
 */
using UnityEngine;
using System.Collections;

public class Tutorials_18_Controller : TutorialsBase {

	// Use this for initialization
	void Start () {
		controller.eventObject = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMaskRelease() {
		if (enabled) {
			StartCoroutine(finishDelay(2.0f));
			// Disabled at once, so further releases during the 2 s wait are ignored.
			enabled = false;
		}
	}
		
	IEnumerator finishDelay(float delay) {
		yield return new WaitForSeconds(delay);
		
		playerTutorialsController.OnStateOver(18);
		playerTutorialsController.loadTutorialsState(19, 0.2f);
		
		TweenAlpha al =transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
		al.duration = 0.35f;
		al.from = 1.0f;
		al.to = 0.0f;
		
		controller.ShowMaskDisappear();
		enabled = false;
		
		Destroy(gameObject, 0.4f);
		

	}
}
