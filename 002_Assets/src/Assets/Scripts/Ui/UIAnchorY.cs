/*
 * Places this transform horizontally at the left edge, centre or right edge of a reference
 * rectangle, keeping its Y and Z. Update takes that rectangle from the first one set of
 * panelContainer, widgetContainer and uiCamera's pixel rect, and does nothing if none is set. It
 * finds the anchor X, adds relativeOffset scaled by the rectangle size, and converts the point to
 * world space. Start sets the half-pixel flag and camera, then calls Update once so the widget is
 * placed before its first frame.
 */
using UnityEngine;


/// <summary>
/// Add this script to a widget to have it be anchored at the edges of the parent panel.
/// It's essentially equivalent to UIStretch, but without stretching.
/// </summary>

[ExecuteInEditMode]
public class UIAnchorY : MonoBehaviour
{
	bool mNeedsHalfPixelOffset = false;
	public Camera uiCamera;
	public UIWidget widgetContainer; // Used to anchor the widget
	public UIPanel panelContainer; // Used to anchor the panel
	public enum Side
	{
		Left,
		Right,
		Center,
	}
	public Side side = Side.Center;
	public bool halfPixelOffset = true;
	public Vector2 relativeOffset = Vector2.zero;
	Transform mTrans;
	Animation mAnim;
	Rect mRect;
	UIRoot mRoot;
	void Awake ()
	{
		mTrans = transform;
		mAnim = animation;
		mRect = new Rect();
	}
	void Start ()
	{
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		// The half-pixel shift is applied only on Windows players, web players and the editor, and
		// only when the shader level is below 40.
		mNeedsHalfPixelOffset = (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor);
		if (mNeedsHalfPixelOffset) mNeedsHalfPixelOffset = SystemInfo.graphicsShaderLevel < 40;

		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		Update();
	}

	void Update ()
	{
		// While an attached animation is playing, anchoring is skipped so the animation can move
		// the transform.
		if (mAnim != null && mAnim.enabled && mAnim.isPlaying)
			return;

		bool replaceCamera = false;

		if (panelContainer != null)
		{
			// Container is specified -- use its bounds to calculate position
			float temp = (mRoot != null) ? (mRoot.activeHeight / (float)Screen.height) * 0.5f : 0.5f;
			mRect.xMin = -Screen.width * temp;
			mRect.yMin = -Screen.height * temp;
			mRect.xMax = -mRect.xMin;
			mRect.yMax = -mRect.yMin;
		}
		else if (widgetContainer != null)
		{
			Transform t = widgetContainer.cachedTransform;
			
			
			Vector3 local = t.localScale;
			Vector3 pos = t.localPosition;
			Vector3 size = widgetContainer.relativeSize;
			Vector3 offset = widgetContainer.pivotOffset;
			// mRect.x and mRect.y are the rectangle's minimum corner. The pivot offset is shifted
			// and then scaled by the widget size and scale so that it leads from the widget's
			// local position to that corner.
			offset.y -= 1;
			
			offset.x *= widgetContainer.relativeSize.x * local.x;
			offset.y *= widgetContainer.relativeSize.y * local.y;
			
			mRect.x = pos.x + offset.x;
			mRect.y = pos.y + offset.y;
			mRect.width = size.x * local.x;
			mRect.height = size.y * local.y;
		}
		else if (uiCamera != null)
		{
			// No container specified -- use screen dimensions
			replaceCamera = true;
			// The camera's pixel rect is in screen coordinates, so the result must be converted
			// back to world space further down.
			mRect = uiCamera.pixelRect;
		}
		else return;

		// Screen position past this point
		float cx = (mRect.xMin + mRect.xMax) * 0.5f;
		float cy = (mRect.yMin + mRect.yMax) * 0.5f;
		Vector3 v = new Vector3(cx, cy, 0f);

		if (side != Side.Center)
		{
			if (side == Side.Right) v.x = mRect.xMax;
			else if (side == Side.Center) v.x = cx;
			else v.x = mRect.xMin;

			if (side == Side.Left || side == Side.Center || side == Side.Right) v.y = cy;
			else v.y = mRect.yMin;
		}

		float width = mRect.width;
		float height = mRect.height;

		// Calculate the final position
		v.x += relativeOffset.x * width;
		v.y += relativeOffset.y * height;

		if (replaceCamera)
		{
			// Screen coordinates -- advanced functionality
			if (uiCamera.orthographic)
			{
				v.x = Mathf.Round(v.x);
				if (halfPixelOffset && mNeedsHalfPixelOffset) {
					v.x -= 0.5f;
					v.y += 0.5f;
				}
			}

			// Y and depth come from this object's own current screen position, so only the
			// horizontal position changes. ScreenToWorldPoint needs z as the distance from the
			// camera.
			v.y = uiCamera.WorldToScreenPoint(mTrans.position).y;
			v.z = uiCamera.WorldToScreenPoint(mTrans.position).z;
			v = uiCamera.ScreenToWorldPoint(v);
		}
		else
		{
			v.x = Mathf.Round(v.x);
			v.y = Mathf.Round(v.y);

			if (panelContainer != null)
			{
				// The panel rect is local to the panel, so it is moved into world space through
				// the panel's transform.
				v = panelContainer.cachedTransform.TransformPoint(v);
			}
			else if (widgetContainer != null)
			{
				// The widget rect was built from localPosition, so it is in the space of the
				// widget's parent.
				Transform t = widgetContainer.cachedTransform.parent;
				if (t != null) v = t.TransformPoint(v);
			}
			v.y = mTrans.position.y;
			v.z = mTrans.position.z;
		}

		// Assigning only when the value differs leaves the transform untouched once it is in
		// place.
		if (mTrans.position != v) mTrans.position = v;
	}
}
