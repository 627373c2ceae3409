/*
 * Every frame, including in edit mode, sets the panel's clip width to 52% of the root's fixed
 * width minus fixedWidth, and keeps the clip centre and height. For example, a fixed width of 960
 * and fixedWidth 100 give 399.2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixEquipTablePanel : MonoBehaviour {

    public UIPanel panel;
    public float fixedWidth;
    public UIRoot root;

	// Use this for initialization
	void Start () {
        // Start replaces any panel or root assigned in the inspector.
        panel = GetComponent<UIPanel>();
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
        panel.clipRange = new Vector4(
            panel.clipRange.x,
            panel.clipRange.y,
            root.GetFixedWidth() * 0.52f - fixedWidth, 
            panel.clipRange.w
        );
	}
}
