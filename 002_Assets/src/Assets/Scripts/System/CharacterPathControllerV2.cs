using UnityEngine;

/// <summary>
/// Has no fields and no behaviour beyond an empty MonoBehaviour.
/// </summary>
public class CharacterPathControllerV2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
