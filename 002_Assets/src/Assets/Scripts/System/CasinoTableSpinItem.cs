/*
 * Spins this object about z to an absolute target angle over a fixed time: speed ramps up, holds,
 * then ramps down. OnSpin sets the target and the peak speed, and Update advances the spin each
 * frame.
 */
using UnityEngine;

public class CasinoTableSpinItem : MonoBehaviour {

	public float duration = 6f;
	public float speedUpDuration = 2f;
	public float slowDownDuration = 2f;
	private float maxRotationSpeed;
	public float currentAnimationTime;

	private float leftRotation;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( currentAnimationTime < duration ) {

			// Snaps to the exact target about one frame early, which absorbs the drift from adding
			// speed times deltaTime each frame.
			if ((currentAnimationTime + Time.deltaTime * 2) > duration) {
				transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, leftRotation));
				currentAnimationTime = duration;

			} else {
				float speed = maxRotationSpeed;
				if (currentAnimationTime < speedUpDuration) {
					speed = Mathf.Lerp (0f, maxRotationSpeed, currentAnimationTime / speedUpDuration);
				}
				
				if (currentAnimationTime > (duration - slowDownDuration)) {
					speed = Mathf.Lerp(maxRotationSpeed, 0, (currentAnimationTime - (duration - slowDownDuration)) / slowDownDuration);
				}
				float addition = speed * Time.deltaTime;
				
				transform.Rotate(new Vector3(0, 0, addition));
				
				currentAnimationTime +=Time.deltaTime;
			}
		}
		
	}

	public void OnSpin (float rotation) {
		leftRotation = rotation;
		currentAnimationTime = 0;
		// Sizes the peak speed so the trapezoid speed profile covers the remaining angle: with 6,
		// 2 and 2 the divisor is 4, so 3030 from z=0 gives 757.5 per second.
		maxRotationSpeed = (rotation - transform.rotation.eulerAngles.z) / (duration - speedUpDuration/2 - slowDownDuration/2);
	}

	private float easeOutQuad(float start, float end, float value){
		end -= start;
		return -end * value * (value - 2) + start;
	}
}
