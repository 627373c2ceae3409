using UnityEngine;

/// <summary>
/// Added to a tutorial step; takes camera control away from EndlessSniperCameraController for as
/// long as the step needs.
/// </summary>
public class DisableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Requires an active object named EndlessSniperController that has the camera controller
		// attached.
		GameObject controllerObject = GameObject.Find ("EndlessSniperController");
		EndlessSniperCameraController sniperCameraController = controllerObject.GetComponent<EndlessSniperCameraController> ();
		sniperCameraController.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
