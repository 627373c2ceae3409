/*
 * Keeps this object over an anchor sprite by copying the anchor's world position and scale each
 * frame, then shifting by the sprite's pivot offset so the mask lines up with the sprite.
 */
using UnityEngine;

public class MaskHelper : MonoBehaviour {
	public string anchorPath = null;
	public GameObject anchor = null;
	private UISprite sprite;
	// Use this for initialization
	void Start () {
		 
		// A non-empty anchorPath wins over an anchor assigned in the inspector.
		if(anchorPath != null && anchorPath.Length > 0) {
			anchor = GameObject.Find(anchorPath);
			sprite = anchor.GetComponent<UISprite>();
		} else if(anchor != null) {
			sprite = anchor.GetComponent<UISprite>();
		}
		// Calling Update here places the object right away instead of waiting a frame.
		Update ();
	}
	
	// Update is called once per frame
	void Update () {
		if(anchor != null){
			Vector2  pivotOffset = sprite.pivotOffset;
			// Subtracting (-0.5, 0.5) adds 0.5 to x and takes 0.5 from y; for example an offset of
			// (0, 1) becomes (0.5, 0.5), which is then multiplied by the local scale.
			pivotOffset-=new Vector2(-.5f,.5f);
			transform.position = anchor.transform.position;
			transform.localScale = anchor.transform.localScale;
			Vector3 localPosition = transform.localPosition + new Vector3(pivotOffset.x * transform.localScale.x,pivotOffset.y * transform.localScale.y,0);
			localPosition.z = 0;
			transform.localPosition = localPosition;
		}
	}
	
	
}
