/*
 * Values and hooks shared with zombies: speed, head scale, change callbacks, attract target,
 * position, enemy tag, sound checks.
 */
using UnityEngine;

public interface IZombieEnvironment {
	float zombieMotionSpeed { get; }
	float headLargenRate { get; }
	System.Action updatezombieMotionSpeedHandle { get; set; }
	System.Action updateZombieTargetHandle { get; set; }
	ZombieAttractTarget zombieAttractTarget { get; }
	Vector3 position { get; }
	string enemyTag { get; }
	bool canAtmSound();
	bool canGetBurnSound();
}
