using UnityEngine;

public class EnableSmoothMouseMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Reverses DisableSmoothMouseMove; the same camera path must exist when this starts.
		GameObject cameraObject = GameObject.Find ("!!!FPS Player Main/FPS Camera");
		SmoothMouseLook smoothMouseLook = cameraObject.GetComponent<SmoothMouseLook> ();
		smoothMouseLook.setIsTutorialsFalse ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
