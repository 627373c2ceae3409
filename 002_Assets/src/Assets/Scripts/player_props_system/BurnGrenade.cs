using UnityEngine;

// The burn grenade (prefab "Prefabs/grenades_3"): sets the zombies in its range on fire instead of blasting them.
public class BurnGrenade : Grenade {
	protected override float range {
		get { return (float)GameSetting.GetInstance().weaponConfiguration.burnGrenade.range; }
	}

	protected override void hit(GameObject zombie) {
		zombie.SendMessage("GotBurned", (int)damage, SendMessageOptions.DontRequireReceiver);
	}
}
