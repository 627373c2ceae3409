using UnityEngine;

public class GamePanelLoadingController : MonoBehaviour {
	public UITexture[] ts;
    private float alpha;
    public float speed = 2;
	// Use this for initialization
	void Start () {
        alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
        // Starting from 1, speed 2 fades out in half a second; Destroy waits until frame end, so
        // the loop still runs.
        alpha -= speed * Time.deltaTime;
        if (alpha <= 0) {
            Destroy(gameObject);
        }
        for (int i = 0; i < ts.Length; i++) {
            ts[i].alpha=alpha;
        }
	}
}
