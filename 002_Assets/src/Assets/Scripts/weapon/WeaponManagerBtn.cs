using UnityEngine;

public class WeaponManagerBtn : MonoBehaviour {

    private WeaponManagerLogic mWeaponManagerLogic;
	// Use this for initialization
    void Awake()
    {
        // Needs an object named WeaponManagerLogic in the scene at Awake. If none exists, Find
        // returns null and GetComponent throws.
        mWeaponManagerLogic = GameObject.Find("WeaponManagerLogic").GetComponent<WeaponManagerLogic>();
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {


    }
}
