/*
 * Every frame, including in edit mode, scales this transform to the largest bounds.x:bounds.y
 * rectangle that fits the root's fixed width and active height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LoadingImageScaler : MonoBehaviour {
	public UIRoot root;
	public Vector2 bounds = Vector2.zero;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float fixedW = root.GetFixedWidth();
		float fixedH = root.activeHeight;
		float fixedRatio = fixedW/fixedH;
		float outW; float outH;
		// For example, 1280x720 with bounds 4:3 gives height 720 and width 960.
		if (fixedRatio < bounds.x / bounds.y) {
			outW = fixedW;
			outH = fixedW * (bounds.y / bounds.x);
		} else {
			outH = fixedH;
			outW = fixedH * (bounds.x / bounds.y);
		}
		
		transform.localScale = new Vector3(outW, outH, 1f);
	}
}
