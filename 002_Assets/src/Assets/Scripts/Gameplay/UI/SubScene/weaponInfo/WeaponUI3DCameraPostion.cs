using UnityEngine;

[ExecuteInEditMode]
public class WeaponUI3DCameraPostion : MonoBehaviour
{

	public UIRoot root;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 p = transform.localPosition;
		// At a 960x640 (1.5) aspect x is 0. A 16:9 screen gives about 0.06.
		p.x = ((Screen.width/ (float)Screen.height) - (960f / 640f))/(200f/720f) * 6f/100;
		transform.localPosition = p;
	}
}
