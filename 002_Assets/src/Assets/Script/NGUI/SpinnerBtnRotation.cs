/*
 * Spins this transform about z at speed degrees per second. While isUp, speed changes by
 * acceleratedSpeed each frame, and by half that afterwards. Whenever speed is reset to zero, the
 * transform holds still for two seconds.
 */
using UnityEngine;

public class SpinnerBtnRotation : MonoBehaviour {

	public float speed;
	public float maxSpeed;
	public float acceleratedSpeed;
	public bool isUp;
	public bool isStatic;

	private float startFreeTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!isStatic)
		{
			if(isUp)
			{
				speed += acceleratedSpeed;
			}
			else
			{
				speed -= acceleratedSpeed/2;
			}

			if(speed < maxSpeed && isUp)
			{
				speed = maxSpeed;
				isUp = false;
			}

			if(speed > 0.00f && !isUp)
			{
				speed = 0.00f;
				isUp = true;
				isStatic = true;
				startFreeTime = Time.time;
			}
		}
		else
		{
			// Pause before the next cycle begins.
			if(Time.time - startFreeTime > 2.0f)
			{
				isStatic = false;
			}
		}

		Vector3 r = this.transform.localRotation.eulerAngles;
		r.z += speed * Time.smoothDeltaTime;

		this.transform.localRotation = Quaternion.Euler(r);

	}


}
