using UnityEngine;

[ExecuteInEditMode]
public class FixTextWidth : MonoBehaviour {

    public UIRoot root;
    public float delta;
    
    UILabel label;
	// Use this for initialization
	void Start () {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
        // Label line width follows the fixed screen width plus delta, truncated to an int. A
        // negative delta narrows it.
        label.lineWidth = (int)(root.GetFixedWidth() + delta);
	}
}
