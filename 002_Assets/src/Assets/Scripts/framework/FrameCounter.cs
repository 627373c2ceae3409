using UnityEngine;

public class FrameCounter : MonoBehaviour {
	
	public float updateInterval = 0.5f;

	private float accum = 0;
	private int frames = 0;
	private float timeLeft;
	private string text = string.Empty;
	private GUIStyle style;

	void Awake() {
		style = new GUIStyle();
	}

	// Use this for initialization
	void Start () {
		timeLeft = updateInterval;	
	}
	
	// Update is called once per frame
	void Update () {
		timeLeft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale, so fps is the mean of per-frame rates. For
		// example, 0.02 s frames at timeScale 1 add 50 each.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeLeft <= 0.0 )
		{
			// display two fractional digits (f2 format) 
			float fps = accum / frames;
			// Frame time comes from the averaged rate. For example, 40 fps gives 25.00 ms.
			float ms = 1000f / fps;
			text = "TPF: " + ms.ToString("f2") + "ms\n";
			text += "FPS: " + fps.ToString("f2"); 
			
			timeLeft = updateInterval;
			accum = 0.0F;
			frames = 0;

			// Green at 30 fps and above, yellow from 10 to under 30, red below 10.
			if (fps >= 30) {
				style.normal.textColor = Color.green;
			} else if (fps >= 10) {
				style.normal.textColor = Color.yellow;
			} else {
				style.normal.textColor = Color.red;
			}
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(50,0,100,100), text, style);
	}
}
