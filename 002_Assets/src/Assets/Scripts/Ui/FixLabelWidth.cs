using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the width stays correct while laying out the UI in the editor.
/// </summary>
[ExecuteInEditMode]
public class FixLabelWidth : MonoBehaviour {

	public UIRoot root;
	public UILabel label;
	public float delta = -32;

	// Use this for initialization
	void Start () {

		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();

		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed every frame; e.g. a fixed width of 640 with delta -32 gives a lineWidth of
		// 608.
		label.lineWidth = (int) (root.GetFixedWidth() + delta);
	}

}
