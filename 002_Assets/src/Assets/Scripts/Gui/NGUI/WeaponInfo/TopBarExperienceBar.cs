/*
 * Scales this bar's x to the frame's x scale times rate, the experience rate that updateData reads
 * from topBarLogic. A rate of zero or less deactivates the bar. Start reads the rate and applies
 * it at once, and the script also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TopBarExperienceBar : MonoBehaviour {
	
	public TopBarLogic topBarLogic;
	
	public Transform frame;
	
	public float rate;

	// Use this for initialization
	void Start () {
		updateData ();
		
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (rate <= 0) {
			this.gameObject.SetActive(false);
		} else {
			transform.localScale = new Vector3 (frame.localScale.x * rate, transform.localScale.y, transform.localScale.z);
		}
	}
	
	public void updateData() {
		rate = topBarLogic.GetExperienceRate();
		
		if (rate <= 0) {
			this.gameObject.SetActive(false);
		} else {
			this.gameObject.SetActive(true);
		}
	}
	
	
}
