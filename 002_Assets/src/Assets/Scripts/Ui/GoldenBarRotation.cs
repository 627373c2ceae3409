using UnityEngine;

public class GoldenBarRotation : MonoBehaviour {

    public float speed = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 euler = transform.rotation.eulerAngles;
        // Rotates around z at speed degrees per second, independent of frame rate.
        euler.z += speed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(euler);
	}
}
