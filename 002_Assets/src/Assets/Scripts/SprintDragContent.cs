/*
 * Forwards NGUI press, drag and scroll events from this object to a SprintDraggablePanel. The
 * panel is found in Awake from the assigned UIPanel, and added there if that panel has none, or
 * else found in Start among the parents.
 */
using UnityEngine;

public class SprintDragContent : MonoBehaviour
{
	public SprintDraggablePanel draggablePanel;
	public UIPanel panel;

	void Awake ()
	{
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<SprintDraggablePanel>();
				if (draggablePanel == null) draggablePanel = panel.gameObject.AddComponent<SprintDraggablePanel>();
			}
			// We don't want the panel to retain a reference, as it will create a circular reference
			panel = null;
		}
	}

	void Start ()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<SprintDraggablePanel>(gameObject);
	}

	void OnPress (bool pressed)
	{
		// Events are dropped while the component is disabled, the object is inactive or no panel
		// was found.
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			// Only the event itself is passed on; the drag delta is not.
			draggablePanel.Drag();
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Scroll(delta);
		}
	}
}
