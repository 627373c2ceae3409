using UnityEngine;

[ExecuteInEditMode]
public class WeaponUIFixDescriptionWidth : MonoBehaviour
{
	public UISprite anchor;
	public UILabel label;
	
	public UIRoot root;
	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel>();
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fills the root's fixed width to the right of this label, less a 180-unit margin.
		label.lineWidth =(int)(root.GetFixedWidth() - transform.localPosition.x - 180);				
	}
}
