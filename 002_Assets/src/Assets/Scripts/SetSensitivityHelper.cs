using UnityEngine;

public class SetSensitivityHelper : MonoBehaviour {

	public float sensitivity = 0.5f;
	
	// Use this for initialization
	void Start () {
		// Overrides the player's sensitivity for this scene without saving it.
		GameSetting.GetInstance().playerConfiguration.sensitivity = sensitivity;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
