using UnityEngine;

public class Tutorials0_ZombieGenerator : SZEvent {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
