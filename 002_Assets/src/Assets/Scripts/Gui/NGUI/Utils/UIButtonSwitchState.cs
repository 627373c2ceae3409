/*
 * Gives a button two looks. Pressing shows the sprite called name, grays label and whitens
 * otherLabel; releasing restores originalName and reverses the colours. originalName is captured
 * from the current sprite the first time it is needed.
 */
using UnityEngine;

public class UIButtonSwitchState : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public UISprite background;
	public string name;
	public string name2;
	
	public string originalName;
	
	public UILabel label;
	public UILabel otherLabel;
	public Color grayColor;
	
	bool isClick = false;
	
	public void OnPress(bool isPressed) {
		if (background != null && name != null) {
			if (isPressed) {
				if (originalName == null || originalName.Length <= 0) {
					originalName = background.spriteName;
				}
				background.spriteName = name;
				label.color = grayColor;
				otherLabel.color = Color.white;
			} else {
				background.spriteName = originalName;
				label.color = Color.white;
				otherLabel.color = grayColor;
			}
		}
	}
	
	/// <summary>
	/// NGUI sends the click after the release, so this overrides the restored look: background ends
	/// on name2 with label gray and otherLabel white.
	/// </summary>
	void OnClick() {
		if (originalName == null || originalName.Length <= 0) {
			originalName = background.spriteName;
		}
		background.spriteName = name2;
		
		label.color = grayColor;
		otherLabel.color = Color.white;
	}
}
