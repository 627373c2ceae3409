/*
 * Draggable panel driven through Press, Drag and Scroll: each moves the panel by the pointer or
 * wheel delta, then RestrictWithinBounds pulls the clip center back within its limits.
 */
using UnityEngine;

public class SprintDraggablePanel : UIDraggablePanel
{
	public Vector2 boundsDistance;
	public float scrollWheelFactor = 0f;

	bool mPressed = false;
	Vector3 mLastPos;

	public void Press (bool pressed)
	{
		mPressed = pressed && enabled && NGUITools.GetActive(gameObject);
		if (mPressed) mLastPos = PointerPosition();
	}

	public void Drag ()
	{
		if (!mPressed) return;
		Vector3 pos = PointerPosition();
		Vector3 offset = pos - mLastPos;
		mLastPos = pos;
		offset.z = 0f;
		MoveRelative(offset);
		RestrictWithinBounds();
	}

	public void Scroll (float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
		MoveRelative(new Vector3(0f, delta * scrollWheelFactor, 0f));
		RestrictWithinBounds();
	}

	// The pointer in the space the panel moves in (its parent's).
	Vector3 PointerPosition ()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Screen pixels to UIRoot units: activeHeight 640 on a 1280-pixel-high screen gives 0.5,
		// so a pointer 40 px right of center is 20 units.
		float px = root.activeHeight / (float)Screen.height;
		Vector3 m = Input.mousePosition;
		Vector3 world = root.transform.TransformPoint(new Vector3((m.x - Screen.width * 0.5f) * px, (m.y - Screen.height * 0.5f) * px, 0f));
		return (transform.parent != null) ? transform.parent.InverseTransformPoint(world) : world;
	}

	public void RestrictWithinBounds ()
	{
		UIPanel p = GetComponent<UIPanel>();
		Vector4 cr = p.clipRange;
		float limitX = Mathf.Max(0f, cr.z - p.clipSoftness.x - boundsDistance.x) * 0.5f;
		float limitY = Mathf.Max(0f, cr.w - p.clipSoftness.y - boundsDistance.y) * 0.5f;
		// With a 400-wide clip, softness 10 and boundsDistance 90, limitX is 150; a center at 200
		// is over by 50, and MoveRelative shifts it back to 150.
		Vector3 over = new Vector3(cr.x - Mathf.Clamp(cr.x, -limitX, limitX), cr.y - Mathf.Clamp(cr.y, -limitY, limitY), 0f);
		if (over != Vector3.zero) MoveRelative(over);
	}
}
