/*
 * Swaps background to the sprite called name while pressed and back on release. The first press
 * stores the current sprite in originalName unless it is already set, and later presses reuse it.
 */
using UnityEngine;

public class UIButtonPressState : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public UISprite background;
	public string name;
	
	public string originalName;
	
	public void OnPress(bool isPressed) {
		if (background != null && name != null) {
			if (isPressed) {
				if (originalName == null || originalName.Length <= 0) {
					originalName = background.spriteName;
				}
				background.spriteName = name;
			} else {
				background.spriteName = originalName;
			}
		}
	}
}
