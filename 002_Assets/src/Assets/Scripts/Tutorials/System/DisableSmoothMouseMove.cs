using UnityEngine;

public class DisableSmoothMouseMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The path lookup requires the FPS Camera child to exist and be active under the player
		// object when this starts.
		GameObject cameraObject = GameObject.Find ("!!!FPS Player Main/FPS Camera");
		SmoothMouseLook smoothMouseLook = cameraObject.GetComponent<SmoothMouseLook> ();
		smoothMouseLook.setIsTutorialsTrue ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
