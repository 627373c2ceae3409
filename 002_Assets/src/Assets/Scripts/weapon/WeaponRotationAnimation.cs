using UnityEngine;

public class WeaponRotationAnimation : MonoBehaviour {
    public float speed = 0.5f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Spins around the object's own up axis. Scaling by deltaTime makes speed a per-second
        // rate, independent of frame rate.
        this.transform.RotateAround(this.transform.rotation * Vector3.up, speed * Time.deltaTime);
	}
}
