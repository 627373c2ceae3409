using UnityEngine;

#pragma warning disable 0618

/// <summary>
/// This script makes it easy to set up buttons that activate, highlight and or notify a specific game object about various events.
/// </summary>

public class MapButton : MonoBehaviour
{
	public UISprite colorChangerSprie;
	public int _missionIndex;
	
	public GameObject target;
	public string functionName;
	public Trigger trigger;
	public bool includeChildren = false;
	
	/// <summary>
	/// What triggers the message.
	/// </summary>
	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	
	bool mStarted = false;
	bool mHighlighted = false;
	
	/// <summary>
	/// Setting an index outside the missions list throws in the lookup.
	/// </summary>
	public int missionIndex{
		get{
			return _missionIndex;
		}set{
			_missionIndex = value;

			StaticMissionContent.Mission m = GameSetting.GetInstance().staticMissionContent.missions[_missionIndex];
		}
	}
	
	void Start()
	{
		mStarted = true;
		// Replaces any inspector target with PanelLogic. If none is found, Send falls back to this
		// object.
		target = GameObject.Find("PanelLogic");
	}
	
	/// <summary>
	/// Some buttons get re-enabled on start, such as when switching between active panels for example,
	/// and sometimes the OnHover event doesn't properly reset the sprite. As such, we need to restore it.
	/// </summary>
	
	void OnEnable() { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }
	
	/// <summary>
	/// Call the target's specified function.
	/// </summary>
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			// && binds tighter than ||, so each pair is a separate condition.
			if (isOver && trigger == Trigger.OnMouseOver ||
			    !isOver && trigger == Trigger.OnMouseOut) Send();
			mHighlighted = isOver;
		}
	}
	
	/// <summary>
	/// Notify the target of the key press or release.
	/// </summary>
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
			    (!isPressed && trigger == Trigger.OnRelease)) Send();
		}
	}
	
	/// <summary>
	/// Notify the target of the click.
	/// </summary>
	
	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}
	
	/// <summary>
	/// Notify the target of the double-click event.
	/// </summary>
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}
	
	/// <summary>
	/// Send a message to the specified game object.
	/// </summary>
	
	void Send ()
	{
		// Without a function name nothing is sent.
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			// GetComponentsInChildren includes the target itself and by default skips inactive
			// children.
			Transform[] transforms = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				// The mission index is the argument; objects lacking the method are ignored.
				t.gameObject.SendMessage(functionName,missionIndex,SendMessageOptions.DontRequireReceiver);
			}
		}
		else target.SendMessage(functionName,missionIndex, SendMessageOptions.DontRequireReceiver);
	}
}
