using UnityEngine;

public class GameScenKeyEvent : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // GetKeyUp is true only on the release frame, so holding Escape calls backLastLevel once.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            LevelController.GetInstance().backLastLevel();
        }
	}
}
