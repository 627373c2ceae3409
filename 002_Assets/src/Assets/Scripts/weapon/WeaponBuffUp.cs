using UnityEngine;

public class WeaponBuffUp : MonoBehaviour {
    public UILabel label;
	
	// Use this for initialization
	void Start () {
        // Runs the layout once right away so the first frame is already aligned.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        // Places this object 5 units to the right of the label's scaled right edge, so it follows
        // the label text as it changes width.
        float lX = label.relativeSize.x * label.transform.localScale.x;
        Vector3 lPosition = transform.localPosition;
        lPosition.x = label.transform.localPosition.x + lX + 5;
        transform.localPosition = lPosition;
	}
}
