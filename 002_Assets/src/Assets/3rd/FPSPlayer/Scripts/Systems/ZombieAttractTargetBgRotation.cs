using UnityEngine;

public class ZombieAttractTargetBgRotation : MonoBehaviour {

	public float speed = 5.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 rotation = transform.rotation.eulerAngles;
		// Adds speed degrees of yaw per second, whatever the frame rate.
		rotation.y += Time.deltaTime * speed;
		transform.rotation = Quaternion.Euler(rotation);
	}
}
