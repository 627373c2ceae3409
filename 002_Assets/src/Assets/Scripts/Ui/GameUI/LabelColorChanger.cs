using UnityEngine;

// The label twin of SpriteColorChanger: keeps the UILabel's colour at `color` (the mission words fade through it).
[ExecuteInEditMode]
public class LabelColorChanger : MonoBehaviour {
	public Color color;
	
	private UILabel label;

	// Use this for initialization
	void Start () {
		label = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		label.color = color;
	}
}
