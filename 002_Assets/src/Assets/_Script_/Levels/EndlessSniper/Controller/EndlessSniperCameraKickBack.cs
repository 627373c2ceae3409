/*
 * Every frame this eases the object's local rotation and position back to rest and moves the main
 * camera's field of view toward fov. Kicks applied elsewhere therefore decay smoothly, at rates
 * scaled by smoothDeltaTime and the three speed fields.
 */
using UnityEngine;

public class EndlessSniperCameraKickBack : MonoBehaviour {
	public float fov;
	public float returnSpeed = 4;
	public float returnPositionSpeed = 2;
	public float returnFovSpeed = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.identity,Time.smoothDeltaTime * returnSpeed);
		transform.localPosition = Vector3.Slerp(transform.localPosition,Vector3.zero,Time.smoothDeltaTime * returnPositionSpeed);
		
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView,fov,Time.smoothDeltaTime*returnFovSpeed);
	}
}
