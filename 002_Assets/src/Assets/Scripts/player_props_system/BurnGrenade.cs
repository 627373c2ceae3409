/*
 * Grenade whose radius is burnGrenade.range and which sends GotBurned with damage truncated to
 * int.
 */
using UnityEngine;

public class BurnGrenade : Grenade {
	protected override float range {
		get { return (float)GameSetting.GetInstance().weaponConfiguration.burnGrenade.range; }
	}

	protected override void hit(GameObject zombie) {
		zombie.SendMessage("GotBurned", (int)damage, SendMessageOptions.DontRequireReceiver);
	}
}
