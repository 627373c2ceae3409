/*
 * Step 1 shows word m1 at start and word m2 on the first mask release. The next release saves step
 * 1, spawns step 2 with no delay and destroys this step without a fade.
 */
using UnityEngine;

public class Tutorials_1_Controller : TutorialsBase {

	public int step = 0;
	
	// Use this for initialization
	void Start () {
		controller.eventObject = gameObject;
		controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m1"));
		step = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMaskRelease() {
		if (step == 1) {
			controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m2"));
			step ++;
		}
		else if (step > 1) {
			playerTutorialsController.OnStateOver(1);
			playerTutorialsController.loadTutorialsState(2, 0);
			Destroy(gameObject);
		}

	}
}
