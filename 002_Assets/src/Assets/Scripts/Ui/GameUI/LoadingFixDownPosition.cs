using UnityEngine;

/// <summary>
/// Also runs in the editor; keeps this object half the anchor's y scale below it.
/// </summary>
[ExecuteInEditMode]
public class LoadingFixDownPosition : MonoBehaviour {
	public Transform anchor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (anchor!=null) {
			transform.localPosition = new Vector3(0,-anchor.localScale.y/2,0);
		}
	}
}
