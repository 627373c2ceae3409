using UnityEngine;
using System;
using System.Collections;


public class SZEvent : MonoBehaviour 
{
	
	public int _fkInstanceID;
	
	public float startTime; // every operation have an start time
	public float endTime;// and also an end time
	public StaticMissionContent.Mission mission;
	[HideInInspector] public bool isDone = false;
	public Action<SZEvent> OnEventDone;
	
	public class Data
	{
		
	}
	
	// Use this for initialization
	virtual protected void Start () 
    {
		
	}
	
	// Update is called once per frame
	protected void Update () 
    {
		
	}
	
	/// <summary>
	/// Resets isDone and starts the timed sequence; calling again while one runs starts a second,
	/// overlapping one.
	/// </summary>
	virtual public void activeSZEvent()
	{
		this.isDone = false;
		StartCoroutine(waitForEvent());
	}
	
	protected IEnumerator waitForEvent()
	{
		// A negative startTime skips both OnEventStart and OnEventEnd.
		if(this.startTime >= 0)
		{
			yield return new WaitForSeconds(this.startTime);
			OnEventStart();
			
			if(this.startTime > this.endTime && this.endTime>0)
			{
				Debug.Log("startTime>endTime");
			}
			
			// endTime counts from activation, so start 2 and end 5 waits 3 more seconds.
			yield return new WaitForSeconds(this.endTime-this.startTime);
			OnEventEnd();
				}
	}
	
	virtual protected void OnEventStart()
	{
		
	}
	
	virtual protected void OnEventEnd()
	{
	}
	
	// to mark the transform position in scene with icon
	protected void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "downArrow.png");
	}
		
}
