using UnityEngine;

public class Tutorials_25_MaskHelper : MonoBehaviour {

	public UISlider slider;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Passes press and drag on to the slider, so the mask area can move it.
	/// </summary>
	void OnPress(bool pressed) {
		if (slider!=null) {
			slider.OnPress(pressed);
		}
	}

	void OnDrag(Vector2 delta) {
		if (slider!=null) {
			slider.OnDrag(delta);
		}	
	}
}
