using UnityEngine;

public class EnableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Counterpart of DisableEndlessSniperMove; it needs the same EndlessSniperController
		// object to be in the scene.
		GameObject controllerObject = GameObject.Find ("EndlessSniperController");
		EndlessSniperCameraController sniperCameraController = controllerObject.GetComponent<EndlessSniperCameraController> ();
		sniperCameraController.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
