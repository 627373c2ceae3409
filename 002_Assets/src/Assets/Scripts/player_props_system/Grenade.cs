/*
 * After delay seconds, signals the main camera, hits every Zombie-tagged object within range and
 * destroys itself; subclasses change range and hit.
 */
using UnityEngine;
using System.Collections;

public class Grenade : MonoBehaviour {
	public static float throwRange = 100f;
	public float damage;
	public float delay = 2f;

	protected virtual float range {
		get { return (float)GameSetting.GetInstance().weaponConfiguration.normalGrenade.range; }
	}

	protected virtual void hit(GameObject zombie) {
		zombie.SendMessage("OnExplode", damage, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator Start() {
		yield return new WaitForSeconds(delay);
		Camera.main.SendMessage("grenadeBoom", SendMessageOptions.DontRequireReceiver);
		foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie")) {
			// Inclusive: an object exactly at range is still hit.
			if (Vector3.Distance(zombie.transform.position, transform.position) <= range) {
				hit(zombie);
			}
		}
		Destroy(gameObject);
	}
}
