/*
 * Carries hp_rate and attack_Rate, which the generator assigns to each spawned zombie.
 */
using UnityEngine;

public class EndlessZombieProfile {

		public float hp_rate;
		public float attack_Rate;
}
