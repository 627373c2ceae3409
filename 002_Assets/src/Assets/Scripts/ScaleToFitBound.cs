/*
 * Scales this object so its sprite keeps its aspect ratio inside the anchor's scale, or inside
 * bounds when there is no anchor. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToFitBound : MonoBehaviour
{
	public UISprite sprite;
	public Transform anchor;
	public float rate;
	public Vector2 bounds = Vector2.zero;
	
	// Use this for initialization
	
	void Start ()
	{
		sprite = GetComponent<UISprite> ();
		// Calls Update immediately so the first scale is applied without waiting a frame.
		Update ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (anchor != null && sprite != null) {
			rate = sprite.innerUV.width / sprite.innerUV.height;
			// A wider ratio fills the width, otherwise it fills the height. E.g. a ratio of 2 in a
			// 100×100 anchor gives a scale of 100×50.
			if (rate > anchor.localScale.x / anchor.localScale.y) {
				transform.localScale = new Vector3 (anchor.localScale.x, anchor.localScale.x / rate, 1);
			} else {
				transform.localScale = new Vector3 (anchor.localScale.y * rate, anchor.localScale.y, 1);
			}
		} else if(anchor == null && sprite != null && bounds != Vector2.zero){
			rate = sprite.innerUV.width / sprite.innerUV.height;
			if(rate > bounds.x / bounds.y){
				transform.localScale = new Vector3 (bounds.x, bounds.x / rate, 1);
			}else {
				transform.localScale = new Vector3 (bounds.y * rate, bounds.y, 1);
			}
		}
	}
}
