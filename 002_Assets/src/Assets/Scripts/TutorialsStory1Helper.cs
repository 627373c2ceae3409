using UnityEngine;

public class TutorialsStory1Helper : MonoBehaviour {

	// Use this for initialization
	void Start () {
		FPSPlayer player =  GameObject.Find("!!!FPS Player Main/FPS Player").GetComponent<FPSPlayer>();
		// Story 1 starts the player at 20 hit points.
		player.hitPoints = 20f;
		player.updateHitPoint();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
