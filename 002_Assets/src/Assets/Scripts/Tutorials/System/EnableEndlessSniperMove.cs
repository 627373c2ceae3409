using UnityEngine;

public class EnableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject gameObject = GameObject.Find ("EndlessSniperController");
		EndlessSniperCameraController sniperCameraController = gameObject.GetComponent<EndlessSniperCameraController> ();
		sniperCameraController.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
