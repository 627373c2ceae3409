using UnityEngine;

public class EquipItemFrame : MonoBehaviour {
	
	
	public EquipManagerLogic manager;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		
		// the object's name identifies the slot.
		manager.SetForceSlot(gameObject,gameObject.name);
	}
}
