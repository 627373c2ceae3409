/*
 * Sends `functionName` with `missionIndex` as its argument when the selected input event fires.
 * The message goes to `target`, which Start sets to the object named "PanelLogic", or to that
 * object and all of its children. Setting `missionIndex` also relabels the button's "Label" child
 * from the static mission list.
 */
using UnityEngine;

public class DebugMapButton : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	

    public GameObject target;
    public string functionName;
    public Trigger trigger;
    public bool includeChildren = false;

    private int _missionIndex;

    public int missionIndex
    {
        set
        {
            _missionIndex = value;
            UILabel tmpLabel = gameObject.transform.FindChild("Label").gameObject.GetComponent<UILabel>();

            StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[_missionIndex];

            // The label shows the index minus one, so index 3 with the mission name "X" reads
            // "2_X".
            tmpLabel.text = (_missionIndex - 1) + "_" + mission.missionName;
        }
        get { return _missionIndex; }
    }

    bool mStarted = false;
	bool mHighlighted = false;

	void Start ()
	{
		mStarted = true;
        target = GameObject.Find("PanelLogic");
	}

	void OnEnable ()
	{
		// Replays the hover state on re-enable, only after Start has run and only if the button
		// was highlighted.
		if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnHover (bool isOver)
	{		
		if (enabled)
		{
			// `&&` binds tighter than `||`, so this reads as (over and OnMouseOver) or (not over
			// and OnMouseOut).
			if (isOver && trigger == Trigger.OnMouseOver ||
						!isOver && trigger == Trigger.OnMouseOut)
			{
				Send();
			}
			// The highlight is recorded only while the component is enabled.
			mHighlighted = isOver;
		}
	}
    
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed && trigger == Trigger.OnPress ||
						!isPressed && trigger == Trigger.OnRelease)
			{
				Send();
			}
		}
	}
    
	void OnClick () { if (enabled && trigger == Trigger.OnClick) Send();}
    
    void OnDoubleClick () { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;

		// Falls back to this button's own object when "PanelLogic" was not found.
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			// `GetComponentsInChildren` includes the target's own Transform, so the target
			// receives the message too.
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
                t.gameObject.SendMessage(functionName, missionIndex, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
            // `DontRequireReceiver` means no error is raised when the target has no method with
            // that name.
            target.SendMessage(functionName, missionIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
}
