// NGUI 2.x stand-in: UICamera (event settings and the game's disableMouseOrTouch/enableMouseOrTouch; no raycasting:
// events arrive as NGUI sends them, by SendMessage "OnPress"(bool), "OnClick", "OnDrag"(delta), ...), UIButtonMessage
// and UISlider.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool allowMultiTouch = true;
	// The camera and the screen point of the touch being handed out (read by a dragged slider).
	static public Camera currentCamera;
	static public Vector2 lastTouchPosition;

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

// A value from 0 to 1 along its BoxCollider, left to right: a finger pressed or dragged on it (or on what passes its
// touches on) puts the value under the finger; a new value is sent as functionName(value) to eventReceiver.
public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { Set(value, false); } }

	void Start () { Set(rawValue, true); }

	void Set (float input, bool force)
	{
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		if (!force && val == rawValue) return;
		rawValue = val;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
	}

	public void OnPress (bool pressed) { if (pressed) UpdateDrag(); }

	public void OnDrag (Vector2 delta) { UpdateDrag(); }

	// The finger (UICamera.lastTouchPosition) seen through UICamera.currentCamera: where its line of sight meets the
	// slider's plane, as a share of the collider's width.
	void UpdateDrag ()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null || UICamera.currentCamera == null) return;
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
		Vector3 p = o - d * (o.z / d.z);
		Set((p.x - box.center.x) / box.size.x + 0.5f, false);
	}
}

// NGUI's UIButtonActivate: a scene's button that shows its target (the map's settings popup).
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) target.SetActive(state); }
}
