/*
 * Moves the target, by default the "!!!FPS Player Main" object, along this object's iTweenPath
 * when its event starts. It sets the props manager's lockUserBehaviour and continueLerpView,
 * tweens the target for the event's time span, and tells a listener object when the move starts
 * and ends. The tween's completion callback marks the event done, and OnEventEnd clears
 * lockUserBehaviour again.
 */
using UnityEngine;

public class CharacterPathController : SZEvent {

	[HideInInspector]
	public Transform target;
	[HideInInspector]
	public GameObject tweenListener;

	private PlayerPropsManager mPlayerPropsManager;
	// Use this for initialization
	void Start () {
		base.Start ();

		GameObject go = GameObject.Find ("!!!FPS Player Main");
		mPlayerPropsManager = go.GetComponent<PlayerPropsManager> ();
		if (target == null) {
			target = GameObject.Find ("!!!FPS Player Main").transform;
		}

		if (target == null) {
			Debug.LogError ("cannot find !!!FPS Player Main");
		}
		if (tweenListener == null) {
			tweenListener = GameObject.Find ("FPS Player");
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected override void OnEventStart ()
	{
		
		base.OnEventStart ();
		if (mPlayerPropsManager != null) {
			mPlayerPropsManager.lockUserBehaviour = true;
			mPlayerPropsManager.continueLerpView = true;
		}
		iTweenPath path = this.GetComponent<iTweenPath> ();


		Debug.Log ("CharacterPathController OnEventStart:" + (path != null ? path.pathName : null));
		float duration = endTime - startTime;
		// Without a path or with a non-positive span nothing moves, and this method never marks
		// the event done.
		if (path != null && duration > 0) {

			Vector3[] points = iTweenPath.GetPath (path.pathName);
			// Replacing the first point with the target's current position keeps the move from
			// jumping to the path's start.
			points [0] = target.gameObject.transform.position;

			iTween.MoveTo (target.gameObject,
				iTween.Hash (
					"path", points,
			          "time", duration,
					"movetopath",true,
			          "easetype", iTween.EaseType.linear,
			          "looptype", iTween.LoopType.none,
			          "oncomplete", "OnTweenEnd",
			          "oncompletetarget", this.gameObject
			)
				);
			if (tweenListener != null) {

				tweenListener.SendMessage ("OnMoveStart");
			}
		}
		

	}

	public void OnTweenUpdate(string what)
	{
		Debug.Log ("OnTweenUpdate:" + what);
	}


	/// <summary>
	/// The tween's oncomplete calls this by name, so renaming it stops the event from finishing.
	/// </summary>
	public void OnTweenEnd(){
		Debug.Log ("CharacterPathController OnTweenEnd");
		if (tweenListener != null) {

			tweenListener.SendMessage ("OnMoveEnd");
		}
		isDone = true;
		if (OnEventDone != null) {
			OnEventDone (this);
		}
	}
	
	protected override void OnEventEnd ()
	{
		
		base.OnEventEnd ();
		if (mPlayerPropsManager != null) {
			mPlayerPropsManager.lockUserBehaviour = false;
		}
	}
}
