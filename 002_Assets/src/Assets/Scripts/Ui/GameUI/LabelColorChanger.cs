using UnityEngine;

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
