using UnityEngine;

// The high grenade (prefab "Prefabs/grenades_2"): a grenade with the high grenade's wider range.
public class HighGrenade : Grenade {
	protected override float range {
		get { return (float)GameSetting.GetInstance().weaponConfiguration.highGrenade.range; }
	}
}
