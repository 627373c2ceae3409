/*
 * Each frame, including in edit mode, sizes the map panel's clip and tells the
 * SprintDraggablePanel how far it may be dragged. moveBounds is the map's scale minus the visible
 * width and the root height less 57. boundsDistance is the clip size minus moveBounds minus the
 * clip softness.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixMapPanelClip : MonoBehaviour {

    UIPanel panel;
    SprintDraggablePanel draggablePanel;
    public UIRoot root;

    public GameObject map;
    /// <summary>
    /// The inspector value is overwritten on every Update.
    /// </summary>
    public Vector2    moveBounds = new Vector2(100,50);

	// Use this for initialization
	void Start () {
        panel = GetComponent<UIPanel>();
        draggablePanel = GetComponent<SprintDraggablePanel>();
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
        float height = root.activeHeight;
        float width = root.GetFixedWidth();

        height -= 57;

        moveBounds = new Vector2(map.transform.localScale.x - width, (map.transform.localScale.y - height));
        // The clip width converts the screen aspect ratio to a 480-unit height, so 1136x640 gives
        // 852; the clip height is fixed at 423.
        panel.clipRange = new Vector4(
            panel.clipRange.x,
            panel.clipRange.y,
            Screen.width*480f/Screen.height,
            423
        );
        draggablePanel.boundsDistance = new Vector2(panel.clipRange.z - this.moveBounds.x - panel.clipSoftness.x, 
            panel.clipRange.w - this.moveBounds.y - panel.clipSoftness.y);
	}
}
