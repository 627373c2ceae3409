using UnityEngine;

public class NextLevelDamageShake : MonoBehaviour {
	UILabel label;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Triangle wave over 2s; at 3.5s, 1.5 folds to 0.5.
		float time = Time.time - (int)(Time.time/2)*2;
		if (time>1) {
			time = 2-time;
		}
		Color c = label.color;
		c.a = time;
		label.color = c;
	}
}
