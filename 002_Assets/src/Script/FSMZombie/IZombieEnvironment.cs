using UnityEngine;

// What a zombie reads from the side it fights (PlayerPropsManager in a story, EndlessSniperController in endless).
public interface IZombieEnvironment {
	float zombieMotionSpeed { get; set; }
	float headLargenRate { get; set; }
	System.Action updatezombieMotionSpeedHandle { get; set; }
	System.Action updateZombieTargetHandle { get; set; }
	ZombieAttractTarget zombieAttractTarget { get; set; }
	Vector3 position { get; }
	string enemyTag { get; }
	bool canAtmSound();
	bool canGetBurnSound();
}
