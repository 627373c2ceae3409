/*
 * Scales the head each frame by the environment's headLargenRate and passes head damage on to the
 * zombie AI object.
 */
using UnityEngine;

public class ZombieHead : MonoBehaviour {

	public GameObject zombieAI;
	private Vector3 originalScale;
	private FSMZombieAI fsmZombieAI;

	void Start () {
		// Kept as the base so the rate is applied fresh each frame and never compounds.
		originalScale = transform.localScale;
		fsmZombieAI = zombieAI.GetComponent<FSMZombieAI>();
	}

	void Update () {
		if (fsmZombieAI != null && fsmZombieAI.iZombieEnvironment != null) {
			transform.localScale = originalScale * fsmZombieAI.iZombieEnvironment.headLargenRate;
		}
	}

	public void ApplyDamage(float damage) {
		zombieAI.SendMessage("OnHeadAttacked", damage);
	}
}
