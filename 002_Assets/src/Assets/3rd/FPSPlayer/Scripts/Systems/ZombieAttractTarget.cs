/*
 * An object with hit points that accepts the same damage messages as a body part. When hp reaches
 * zero it untags itself, notifies mPlayerPropsManager and destroys itself a frame later.
 */
using UnityEngine;
using System.Collections;

public class ZombieAttractTarget : MonoBehaviour {
	public PlayerPropsManager mPlayerPropsManager;
	public float hp;
	private bool dead;

	void Awake () {
		// A positive hp set in the Inspector overrides the configured value.
		if (hp <= 0) {
			hp = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.hp;
		}
	}

	public void ApplyDamage(Damage d) {
		if (!dead) {
			hp -= d.damage;
			if (hp <= 0) {
				StartCoroutine(die());
			}
		}
	}

	public void ApplyDamageFromLeft(Damage d) {
		ApplyDamage(d);
	}

	public void ApplyDamageFromRight(Damage d) {
		ApplyDamage(d);
	}

	public IEnumerator die() {
		if (dead) {
			yield break;
		}
		dead = true;
		gameObject.tag = "Untagged";
		if (mPlayerPropsManager != null) {
			mPlayerPropsManager.OnZombieAttractTargetDie();
		}
		yield return null;
		Destroy(gameObject);
	}
}
