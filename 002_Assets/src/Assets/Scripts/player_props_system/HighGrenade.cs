/*
 * Standard explosion with its radius taken from highGrenade.range.
 */
using UnityEngine;

public class HighGrenade : Grenade {
	protected override float range {
		get { return (float)GameSetting.GetInstance().weaponConfiguration.highGrenade.range; }
	}
}
