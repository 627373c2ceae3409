using UnityEngine;

[ExecuteInEditMode]
public class FixShopTablePanel : MonoBehaviour {

    public UIPanel panel;
    public float fixedX;
    public UIRoot root;

	// Use this for initialization
	void Start () {
        // root is not looked up here, so it must be assigned in the inspector.
        panel = GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
        // Width is the fixed width minus fixedX, and the centre sits at -(width/2 + fixedX). For
        // 960 and 200 that gives a width of 760 at x = -580.
        panel.clipRange = new Vector4(-((root.GetFixedWidth() - fixedX) / 2 + fixedX), panel.clipRange.y, root.GetFixedWidth() - fixedX, panel.clipRange.w);
	}
}
