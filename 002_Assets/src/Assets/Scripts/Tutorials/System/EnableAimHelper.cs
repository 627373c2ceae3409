using UnityEngine;

public class EnableAimHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject uiManagerObject = GameObject.Find("SnipUIManager");
		// A missing manager is only logged, and the aim helper flag stays as it was.
		if (uiManagerObject != null) {
			SnipUIManager snip = uiManagerObject.GetComponent<SnipUIManager>();
			if (snip != null) {
				snip.showAimHelper = true;
				// The flag is set first; updateData runs afterwards so the UI reads the new value.
				snip.updateData();
			}
		} else {
			Debug.Log("Not find SnipUIManager");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
