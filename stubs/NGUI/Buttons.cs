// NGUI 2.x stand-in: UICamera (event settings and the game's disableMouseOrTouch/enableMouseOrTouch; no raycasting:
// events arrive as NGUI sends them, by SendMessage "OnPress"(bool), "OnClick", ...), UIButtonMessage and UISlider.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool allowMultiTouch = true;

	// The camera of the first enabled UICamera.
	static public Camera mainCamera
	{
		get
		{
			foreach (Camera c in Camera.allCameras)
			{
				UICamera u = c.GetComponent<UICamera>();
				if (u != null && u.enabled) return c;
			}
			return null;
		}
	}

	// No pointer hovers over anything here.
	static public bool IsHighlighted (GameObject go) { return false; }

	// The game's addition: stop and resume mouse and touch input (during the spinner's spin).
	public void disableMouseOrTouch () { useMouse = false; useTouch = false; }

	public void enableMouseOrTouch () { useMouse = true; useTouch = true; }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	// The game's addition: the next click is swallowed (set after a long press).
	public bool ignoreNextClick = false;

	void OnPress (bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick ()
	{
		if (ignoreNextClick) { ignoreNextClick = false; return; }
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	// Sends functionName(this button's GameObject) to target, or to itself with no target.
	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float rawValue = 1f;
	Vector3 mSize = Vector3.zero;

	public float sliderValue { get { return rawValue; } set { Set(value, false); } }

	void Start () { Set(rawValue, true); }

	// Scales the foreground to the value along the direction, puts the thumb at its end and sends functionName(value).
	void Set (float input, bool force)
	{
		if (mSize == Vector3.zero && foreground != null) mSize = foreground.localScale;
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		if (!force && val == rawValue) return;
		rawValue = val;
		if (foreground != null)
		{
			Vector3 s = mSize;
			if (direction == Direction.Horizontal) s.x *= val; else s.y *= val;
			foreground.localScale = s;
			if (thumb != null)
			{
				Vector3 pos = thumb.localPosition;
				if (direction == Direction.Horizontal) pos.x = foreground.localPosition.x + s.x;
				else pos.y = foreground.localPosition.y + s.y;
				thumb.localPosition = pos;
			}
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
	}

	public void OnPress (bool pressed) { if (pressed) UpdateDrag(); }

	public void OnDrag (Vector2 delta) { UpdateDrag(); }

	// Moves the value to the pointer (Input.mousePosition), both read in the UIRoot's units; the UI camera looks at the root.
	void UpdateDrag ()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root == null || foreground == null) return;
		if (mSize == Vector3.zero) mSize = foreground.localScale;
		float px = root.activeHeight / (float)Screen.height;
		Vector3 m = Input.mousePosition;
		Vector3 cursor = new Vector3(m.x * px, (m.y - Screen.height * 0.5f) * px, 0f);
		Transform p = foreground.parent;
		Vector3 a = root.GetFixedPosition(foreground.position);
		Vector3 b = root.GetFixedPosition((p != null) ? p.TransformPoint(foreground.localPosition + mSize) : mSize);
		Set((direction == Direction.Horizontal) ? (cursor.x - a.x) / (b.x - a.x) : (cursor.y - a.y) / (b.y - a.y), false);
	}
}

// NGUI's UIButtonActivate: a scene's button that shows its target (the map's settings popup).
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) target.SetActive(state); }
}
