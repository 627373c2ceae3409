/*
 * Shakes this object with iTween: a short vertical bob that returns to its start, or a one-second
 * punch of position plus a punch of the weapon camera's rotation.
 */
using UnityEngine;

public class CameraBoom : MonoBehaviour {

	public GameObject weaponCamera;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void boom (float shake) {
		// iTween calls OnComplete by name with -shake, so a shake of 0.2 rises 0.2 and then falls
		// 0.2.
		iTween.MoveBy( gameObject, iTween.Hash( "amount", new Vector3( 0, shake, 0 ), "time", 0.05f, "oncompletetarget", gameObject, "oncomplete", "OnComplete", "oncompleteparams", -shake ) );
	}

	public void OnComplete (float shake) {
		iTween.MoveBy( gameObject, iTween.Hash( "amount", new Vector3( 0, shake, 0 ), "time", 0.05f) );
	}

	public void grenadeBoom () {
		Quaternion q = Quaternion.Euler (0, 0, Random.Range(0f,360f));
		iTween.PunchPosition( gameObject, iTween.Hash( "amount", q * new Vector3( 0.6f, 0.6f, 0 ), "time", 1f) );
		iTween.PunchRotation( weaponCamera, iTween.Hash( "amount", q * new Vector3( 1f, 1f, 0 ), "time", 1f) );
	}
}
