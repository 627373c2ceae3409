using UnityEngine;

/// <summary>
/// Keeps this object directly above the description label's top edge, tracking the label's scaled
/// height every frame.
/// </summary>
public class WeaponNameFixPosition : MonoBehaviour {
    public UILabel description;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (description != null)
        {
            Vector2 size = description.relativeSize * description.transform.localScale.y;
            transform.localPosition = new Vector3(transform.localPosition.x, description.transform.localPosition.y + size.y);
        }
	}
}
