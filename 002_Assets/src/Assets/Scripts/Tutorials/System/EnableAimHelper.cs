using UnityEngine;

public class EnableAimHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject gameObject = GameObject.Find("SnipUIManager");
		if (gameObject != null) {
			SnipUIManager snip = gameObject.GetComponent<SnipUIManager>();
			if (snip != null) {
				snip.showAimHelper = true;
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
