/*
 * Moves a look-at target toward the last point of an iTween path as one timed scripted event,
 * locking player input while it runs. Start finds the player's PlayerPropsManager and, if none was
 * assigned, the target object. OnEventStart locks input, sets continueLerpView, places the target
 * on the camera's centre ray and tweens it to the path's end over the event's duration. OnTweenEnd
 * then marks the event done and raises OnEventDone, and OnEventEnd releases the input lock.
 */
using UnityEngine;
using System.Collections;

public class ViewPointController : SZEvent {
	
	[HideInInspector]
	public Transform target;
    private PlayerPropsManager mPlayerPropsManager;
    public bool debug;
	// Use this for initialization
	void Start () {
		base.Start();
        mPlayerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
        if (target == null)
        {
		    target = GameObject.Find("LookAtTarget").transform;            
        }

	}
	
	// Update is called once per frame
	void Update () {
        // Ticking debug in the inspector fires the event once; it is reset straight away so the
        // next frame does not start it again.
        if (debug)
        {
            OnEventStart();
            debug = false;
        }
	}
    protected override void OnEventStart()
    {
        base.OnEventStart();
        if (mPlayerPropsManager != null)
        {
            mPlayerPropsManager.lockUserBehaviour = true;
            mPlayerPropsManager.continueLerpView = true;
        }

        iTweenPath path = GetComponent<iTweenPath>();
        Debug.Log("ViewPointController OnEventStart:" + (path != null ? path.pathName : null));
        // Event length comes from the base class window. When it is zero or negative, or the
        // object has no iTweenPath, no tween starts, so OnTweenEnd is never called from here.
        float time = endTime - startTime;
        if (path != null && time > 0)
        {
            Vector3[] points = iTweenPath.GetPath(path.pathName);
            Debug.Log("CheckPath:" + points[points.Length - 1]);
            points[0] = target.gameObject.transform.position;//把起始点设为obj当前位置，成功实现以前讨论到的   当用户点击移动后，视点可以接着移动    这一项要求
            Vector3 dest = points[points.Length - 1];
            // Keeps the target's current distance but moves it onto the ray through the screen
            // centre. For example, with dest 10 units away, the target jumps to the point 10 units
            // along that ray, so the tween starts from where the player is looking.
            Vector3 nearPlanPos = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)).GetPoint(Vector3.Distance(dest, target.position));
            target.position = nearPlanPos;
            // The tween ignores timescale, so it still finishes when the game is slowed or paused.
            // The callback goes to this object so that OnTweenEnd here receives it.
            iTween.MoveTo(target.gameObject, iTween.Hash("position", dest, "time", time, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "oncomplete", "OnTweenEnd", "oncompletetarget",this.gameObject));
        }
        
    }

    public void OnTweenEnd()
    {
        Debug.Log("ViewPointController OnTweenEnd");
        isDone = true;
        if (OnEventDone != null)
        {
            OnEventDone(this);
        }        
    }
    IEnumerator endViewPoint()
    {
        yield return new WaitForSeconds(0.2f);
        base.OnEventEnd();
        if (mPlayerPropsManager != null)
        {
            mPlayerPropsManager.lockUserBehaviour = false;
        }             
    }

    protected override void OnEventEnd()
    {
        base.OnEventEnd();
        if (mPlayerPropsManager != null)
        {
            mPlayerPropsManager.lockUserBehaviour = false;
        }
    }

}
