/*
 * Drives a shader overlay each frame. _Alpha rises by acc per frame up to 0.5, and _Rect gets
 * maskHelper's bounds converted from UI units to 0-1 screen fractions. When the helper is missing
 * or inactive, the rectangle is zeroed. disappear reverses acc, so alpha drops back to 0 and stays
 * there.
 */
using UnityEngine;

public class TutorialsMaskController : MonoBehaviour {

	public Transform maskHelper;
	public UIRoot root;
	public float alpha = 0f;
	public float acc = 1.5f;
	
	// Use this for initialization
	void Start () {
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		alpha = 0;
		// Running Update at once sets the shader before the first frame. With acc at 1.5, this
		// first step already clamps alpha to 0.5.
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		alpha += acc;
		if (alpha > 0.5f) {
			alpha = 0.5f;
			acc = 0;
		}
		if (alpha < 0) {
			alpha = 0f;
			acc = 0;
		}
		if (root != null) {
			float SCREEN_WIDTH = root.GetFixedWidth();
			float SCREEN_HEIGHT = root.activeHeight;
			if (maskHelper != null && renderer!=null && maskHelper.gameObject.activeSelf) {
				
				Vector3 upperLeft = maskHelper.localPosition - new Vector3(maskHelper.localScale.x, maskHelper.localScale.y, 0f)/2.0f ;
				Vector3 bottomRight = maskHelper.localPosition + new Vector3(maskHelper.localScale.x, maskHelper.localScale.y, 0f)/2.0f;
				// Example: with width 1000 and a helper at x 0 with scale 200, left is 0.4 and
				// right is 0.6. The y values are negated, so UI up maps to smaller fractions.
				Vector4 rect = new Vector4(upperLeft.x/SCREEN_WIDTH+0.5f, -bottomRight.y/SCREEN_HEIGHT+0.5f, bottomRight.x/SCREEN_WIDTH+0.5f, -upperLeft.y/SCREEN_HEIGHT+0.5f);
				renderer.material.SetVector("_Rect", rect);
				renderer.material.SetFloat("_Alpha", alpha);
			}
			else {
				renderer.material.SetVector("_Rect", new Vector4(0f,0f,0f,0f));
				renderer.material.SetFloat("_Alpha", alpha);
			}
		}
	}
	public void disappear() {
		acc = -1.5f;
	}
}
