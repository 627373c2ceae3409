/*
 * Drives a two-position slide switch from one value, rate, between 0 and 1. LateUpdate animates
 * rate after a press is released and then places block and switcherBg from it, even in edit mode.
 * Releasing a press picks the farther end and tells eventListener by SendMessage with true or
 * false.
 */
using UnityEngine;
using LitJson;

[ExecuteInEditMode]
public class SnipUISwitcher : MonoBehaviour
{
	public enum MODE
	{
		STATIC,
		UP,
		DOWN
	}
	private MODE _mode;
	public float distance = 30.948f;
	public float rate;
	public Transform block;
	public UISwitcherBg switcherBg;
	/// <summary>
	/// 0 is idle, 1 slides rate down to 0, and 2 slides it up to 1.
	/// </summary>
	private int rateAnimationMode;
	private float lastCheckTime;
	public GameObject eventListener;
	public string eventFuncName;
	public MODE mode
	{
		get {
			return _mode;
		}  

		// Setting mode from code jumps rate straight to its end, with no animation and no message;
		// OnPress writes _mode directly instead.
		set { 
			_mode = value;
			if(_mode == MODE.UP)
			{
				rate = 1.0f;
			}
			else if(_mode == MODE.DOWN)
			{
				rate = 0.0f;
			}
		}
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void LateUpdate()
	{
		if(rateAnimationMode == 2)
		{

			// Uses real time, so Time.timeScale does not slow the slide; at 5 per second a full
			// slide takes 0.2 s.
			rate += (Time.realtimeSinceStartup - lastCheckTime) * 5;
			lastCheckTime = Time.realtimeSinceStartup;
			if(rate >= 1.0f)
			{
				rate = 1.0f;
				rateAnimationMode = 0;
			}
		}

		else if(rateAnimationMode == 1)
		{

			rate -= (Time.realtimeSinceStartup - lastCheckTime) * 5;
			lastCheckTime = Time.realtimeSinceStartup;
			if(rate <= 0.0f)
			{
				rate = 0.0f;
				rateAnimationMode = 0;
			}
		}

		
		switcherBg.rate = 1-rate;
		// With the default distance, rate 0 puts block at x = -15.474 and rate 1 puts it at
		// +15.474.
		block.localPosition = new Vector3(distance * (rate-0.5f),block.localPosition.y,block.localPosition.z);
	}
	
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			if(rate < 0.5f)
			{
				lastCheckTime = Time.realtimeSinceStartup;
				rateAnimationMode = 2;
				_mode = MODE.UP;
				
				if(eventListener != null)
					eventListener.SendMessage(eventFuncName,true);
			}
			else
			{
				lastCheckTime = Time.realtimeSinceStartup;
				rateAnimationMode = 1;
				_mode = MODE.DOWN;
				if(eventListener != null)
					eventListener.SendMessage(eventFuncName,false);
			}
		}

	}
}
