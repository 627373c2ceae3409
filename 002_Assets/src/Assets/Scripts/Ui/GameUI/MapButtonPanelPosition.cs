using UnityEngine;

public class MapButtonPanelPosition : MonoBehaviour {
	public Transform followTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (followTarget!=null) {
			// Copies the target's local x and y each frame and keeps its own z, so both should
			// share a parent space.
			transform.localPosition = new Vector3(followTarget.localPosition.x,followTarget.localPosition.y,transform.localPosition.z);
		}
	}

}
