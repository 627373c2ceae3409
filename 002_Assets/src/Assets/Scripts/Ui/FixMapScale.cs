using UnityEngine;

[ExecuteInEditMode]
public class FixMapScale : MonoBehaviour {

    public UIRoot root;

	// Use this for initialization
	void Start () {
	}

    void Awake() {
    }
	
	// Update is called once per frame
	void Update () {
        // The float cast avoids integer division, which would give 0 whenever the screen is taller
        // than manualHeight. For example, 640/1280 = 0.5.
        float rate = (float)root.manualHeight / Screen.height;
        transform.localScale = new Vector3(rate, rate, rate);
	}
}
