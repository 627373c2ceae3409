/*
 * Slides this object along local x, from where it stood on its first Update to targetX, over
 * duration seconds.
 */
using UnityEngine;

public class WeaponStarFX : MonoBehaviour
{
	
	public float targetX;
	
	public float duration;
	
	float originalX;
	
	float startTime;
	
	bool isFirst = false;
	
	// Use this for initialization
	void Start ()
	{
		isFirst = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The start position and time are captured on the first Update rather than in Start.
		if (isFirst) {
			originalX = this.transform.localPosition.x;
			startTime = Time.time;
			isFirst = false;
		}
		
		// Once duration has passed, the position is no longer changed.
		if (Time.time < startTime + duration) {
			
			Vector3 pos = transform.localPosition;
			
			pos.x = Mathf.Lerp (originalX, targetX, (Time.time - startTime) / duration);
			
			transform.localPosition = pos;
			
		}
	}
}
