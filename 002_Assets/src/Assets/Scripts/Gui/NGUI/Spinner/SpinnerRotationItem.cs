/*
 * Spins a wheel by integrating speed in FixedUpdate. Setting state to Up accelerates the wheel to
 * maxSpeed; the item then switches itself to Down and brakes to zero, returns to Static and calls
 * spinnerManager.OnSpinOver. Every step it plays clip when the z angle enters a new 45-degree
 * sector.
 */
using UnityEngine;

public class SpinnerRotationItem : MonoBehaviour {

	public float speed;
	
	public float maxSpeed;

	public float upAccelerated;

	public float downAccelerated;
	
	public int n;
	
	public float deltaDegree;
	
	public SpinnerManager spinnerManager;

	public State state;

	public enum State {
		Static,
		Up,
		Down
	}
	
	public AudioClip clip;
	
	private float lastRotation;

	// Use this for initialization
	void Start () {
		calDownAccelerated();
	}
	
	/// <summary>
	/// Picks the braking rate so the whole spin covers n full turns plus deltaDegree. The up phase
	/// uses maxSpeed²/2/upAccelerated degrees and the rest is left for braking. Example: maxSpeed
	/// 720, upAccelerated 360, n 3 and deltaDegree 45 give 720 degrees up, 405 degrees down and
	/// downAccelerated 640.
	/// </summary>
	public void calDownAccelerated() {
		lastRotation = transform.localRotation.eulerAngles.z;
		float upDegree = maxSpeed * maxSpeed / 2 / upAccelerated;
	
		Debug.Log("Get tt:" + upDegree);
		float downDegree = deltaDegree + 360 * n - upDegree;
	
		downAccelerated = (maxSpeed * maxSpeed) / 2 / downDegree;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (state == State.Static) {
			speed = 0;
		} else if (state == State.Up) {
			speed += upAccelerated * Time.fixedDeltaTime;
			
			if (speed >= maxSpeed) {
				speed = maxSpeed;
				state = State.Down;
			}
		}
		else if (state == State.Down) {
			speed -= downAccelerated * Time.fixedDeltaTime;
			
			if (speed <= 0) {
				speed = 0;
				state = State.Static;
				
				spinnerManager.OnSpinOver();
			}
		}
		
		
		
		if (speed > 0) {
			Vector3 rotation = transform.localRotation.eulerAngles;
			
			float delta = speed * Time.fixedDeltaTime;
			
			rotation.z += delta;
			
			transform.localRotation = Quaternion.Euler(rotation);
		}
		
		// Integer division by 45 gives a sector index from 0 to 7. A change from last step's index
		// plays one click.
		int now = (int) (transform.localRotation.eulerAngles.z / 45);
		int last = (int) (lastRotation / 45);
		
		if (now != last) {
			Debug.Log("Play sound:" + now + " " + last);
			NGUITools.PlaySound(clip);
		}
		
		lastRotation = transform.localRotation.eulerAngles.z;
	}
}
