using UnityEngine;

public class DisableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject gameObject = GameObject.Find ("EndlessSniperController");
		EndlessSniperCameraController sniperCameraController = gameObject.GetComponent<EndlessSniperCameraController> ();
		sniperCameraController.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
