using UnityEngine;

public class ZombieBody : MonoBehaviour {

	public GameObject zombieAI;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ApplyDamage(float damage) {
		// Forwards damage to zombieAI by SendMessage, so zombieAI must be assigned.
		zombieAI.SendMessage("OnBodyAttacked", damage);
	}
}
