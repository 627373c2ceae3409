using UnityEngine;

/// <summary>
/// Also runs in the editor, so the colour is applied while editing.
/// </summary>
[ExecuteInEditMode]
public class SpriteColorChanger : MonoBehaviour {
	public Color color;
	
	private UISprite sprite;

	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		sprite.color = color;
	}
}
