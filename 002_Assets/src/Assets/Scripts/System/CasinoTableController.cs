/*
 * Picks a random target angle, adds eight full turns and passes it to the spin item.
 */
using UnityEngine;

public class CasinoTableController : MonoBehaviour {

	public CasinoTableSpinItem casinoTableSpinItem;

	private static float[] dividLine = new float[]{0, 60, 120, 180, 240, 360};
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnSpin () {
		// i runs from 1 to 5, so the five segments are equally likely; i=3 picks 120–180, and 150
		// becomes 3030.
		int i = UnityEngine.Random.Range (1, dividLine.Length);
		float min = dividLine [i - 1];
		float max = dividLine [i];

		float random = UnityEngine.Random.Range (min, max);
		random += 360 * 8;
		casinoTableSpinItem.OnSpin (random);

	}
}
