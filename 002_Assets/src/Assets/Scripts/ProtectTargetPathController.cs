/*
 * When its event starts, moves target along the named iTweenPath at constant speed over endTime
 * minus startTime, ignoring time scale and facing along the path. When the tween ends it fires
 * OnEventDone and sets isDone. With no path, or a duration of zero or less, nothing moves and
 * OnTweenEnd is not reached.
 */
using UnityEngine;

public class ProtectTargetPathController : SZEvent {

	public Transform target;
	public GameObject completeListener;
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected override void OnEventStart() {
		iTweenPath path = GetComponent<iTweenPath>();
		Debug.Log("CharacterPathController OnEventStart:"+(path != null ? path.pathName : null));
		float duration = endTime - startTime;
		if (path!=null  && duration > 0) {
			iTween.MoveTo(target.gameObject, iTween.Hash("path", iTweenPath.GetPath(path.pathName), "time", duration, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "orienttopath" ,true,"movetopath",true, "oncomplete", "OnTweenEnd", "oncompletetarget", gameObject, "oncompleteparams", "complete") );
		}
	}

	
	public void OnTweenUpdate(string what) {

	}
	public void OnTweenEnd() {
		Debug.Log("ProtectTargetPathController OnTweenEnd");
		if (OnEventDone != null) {
			OnEventDone(this);
		}
		isDone = true;
	}
}
