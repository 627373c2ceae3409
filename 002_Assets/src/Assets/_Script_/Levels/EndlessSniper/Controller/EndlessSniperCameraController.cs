/*
 * Turns the camera from touch input like a virtual joystick. Each frame it picks the leftmost
 * touch that is not over a collider on ignoreCamera's layer. That finger's offset from where it
 * first touched sets a turning rate, so holding the finger away keeps the view turning. Yaw and
 * pitch accumulate, are clamped, and are applied around the rotation recorded in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessSniperCameraController : MonoBehaviour {
	
	
	
	class FPSTouch{
		public Touch touch;
		public Vector2 position;
		public Vector2 startPosition;
	}
	
	FPSTouch currentFPSTouch;
	
	public Camera ignoreCamera;
	public float mobileTouchFixRate = 0.1f;
	
    public float minimumX = -60F;
    public float maximumX = 60F;

    private float minimumY = -75F;
    private float maximumY = 75F;
	
   private Quaternion originalRotation;

    private float rotationX = 0F;
    private float rotationY = 0F;
	public float fvRate;
	
	void Start ()
	{
		 originalRotation = transform.rotation;
		
		
		
	}
	
	void Update()
	{
		// Input is ignored while the game is effectively paused.
		if(Time.timeScale<0.01f)
		{
			return;
		}
		
		
		List<Touch> filterTouchList = new List<Touch>(Input.touches);
		
		if(ignoreCamera != null)
		{
		    foreach(Touch touch in Input.touches)
			{
				Ray ray = ignoreCamera.ScreenPointToRay(touch.position);
				
				RaycastHit hit;
 
        		// A touch that hits a collider on ignoreCamera's layer within 1000 units is
        		// treated as a UI touch and dropped from aiming.
        		if(Physics.Raycast(ray,out hit, 1000, 1 << ignoreCamera.gameObject.layer)){
					filterTouchList.Remove(touch);
				}
				
			}
		}
		
		if(filterTouchList.Count>0)
		{
		    Touch leftTouch = filterTouchList[0];
			foreach(Touch touch in filterTouchList)
			{
				if(leftTouch.position.x>touch.position.x)
				{
					leftTouch = touch;
				}
				
			}

			// A different finger restarts the drag origin, so switching fingers does not cause a
			// jump in turning speed.
			if(currentFPSTouch==null || currentFPSTouch.touch.fingerId != leftTouch.fingerId)
			{
				currentFPSTouch = new FPSTouch();
				currentFPSTouch.touch = leftTouch;
				currentFPSTouch.startPosition = leftTouch.position;
				currentFPSTouch.position = leftTouch.position;
			}
			
			currentFPSTouch.position = leftTouch.position;
			
		}
		else{
			currentFPSTouch = null;
		}
		
		if(currentFPSTouch!=null)
		{
			
			Vector2 dpos = currentFPSTouch.position - currentFPSTouch.startPosition;
			
			// The turn is offset × deltaTime × 0.3 × mobileTouchFixRate × (2 - fvRate)² × (4 -
			// fvRate), so a lower fvRate turns faster. For example, an offset of 100 px at 0.02 s
			// with a rate of 0.1 and an fvRate of 1 turns 0.18 degrees that frame.
			rotationX += dpos.x*Time.timeScale*Time.deltaTime*0.3f*mobileTouchFixRate * (2.0f-fvRate)*(2.0f-fvRate)*(4.0f-fvRate);
			rotationY += dpos.y*Time.timeScale*Time.deltaTime*0.3f*mobileTouchFixRate * (2.0f-fvRate)*(2.0f-fvRate)*(4.0f-fvRate);

            rotationX = ClampAngle(rotationX, minimumX, maximumX);
		    rotationY = ClampAngle(rotationY, minimumY, maximumY);
			
			
		    Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
            Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);
        	
			// Yaw is applied before originalRotation, around world up, and pitch after it, around
			// the local axis, so pitching never tilts the yaw axis.
			transform.rotation = xQuaternion * originalRotation * yQuaternion;
			
		}
	}
	
	/// <summary>
	/// Reduces the angle with %, which keeps the sign, then wraps it into -180..180 and clamps it;
	/// for example, 370 becomes 10.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
	    angle = angle%360.0f;
		if(angle>=-360.0f && angle <= 360.0f)
		{
		    if (angle < -180.0f)
		    {
		        angle += 360.0f;
		    }
		
		    if (angle > 180.0f)
		    {
		         angle -= 360.0f;
		    }	
		}
	    return Mathf.Clamp(angle, min, max);
	}
}
