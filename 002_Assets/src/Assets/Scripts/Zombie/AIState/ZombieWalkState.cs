/*
 * Zombie state that chases the target object with the nav agent. On entry it picks a point within
 * 3 units of the target on x and z. While out of melee range it re-plans about once a second,
 * pulling the destination toward the target's current position as the distance shrinks, and slows
 * down near the end. Inside melee range it turns in place, changes to attack once facing, and
 * changes to die whenever hp is 0 or less.
 */
using UnityEngine;

public class ZombieWalkState:FSMBaseState {
	
	private FSMZombieAI zombieAI;
	
	private Vector3 target;
	
	private float lastModifiedTargetTime;
	
	public string animName;
	
	public float originalSpeed;
	
	public float originalAngularSpeed;
	
	public float originalDistance;
	
	public Vector3 originalTarget;
	
	public ZombieWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
			: base(stateMachine) {
		this.zombieAI = zombieAI;
	}
	
	public override void DoEnter() {
		//Walk  setup some parameter
		
		//Walk setup animation
		if (animName == null) {
			animName = "walk";
		}
		
		// The clip rate is random in 0 to 1, so zombies do not walk in step.
		zombieAI.playAnimationWithClipRate(animName, Random.Range(0F, 1F));

		// The agent stays at speed 0 until DoExecute sets it; lastModifiedTargetTime is reset to 0
		// below, so once a second of game time has passed the first update re-plans straight away.
		zombieAI.agent.speed = 0;
		originalSpeed = zombieAI.getSpeed();
		originalAngularSpeed = zombieAI.angularSpeed;
		
		target = zombieAI.GetTargetObject().transform.position;
		
		float randomX = 3;
		float randomZ = 3;
		
		target.x += Random.Range(-randomX, randomX);
		
		target.z += Random.Range(-randomZ, randomZ);
		
		originalTarget = target;
		
		// The starting distance is the scale that coerceValue is measured against below.
		originalDistance = Vector3.Distance(target, zombieAI.transform.position);
		
		lastModifiedTargetTime = 0f;
	}
	
	public override void DoExecute() {
		//If around target in attack range,go to attack state
		if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular()) {
			stateMachine.changeToNextState(zombieAI.states["attack"]);
		} else {
			
			//in attack range, zombieAI turns to face it's target
			if (zombieAI.InMeleeAttackRange()) {
				
				// The height difference is dropped, so the zombie turns only around the vertical
				// axis, at most 5 degrees per update, while standing still.
				Vector3 forward = 
				zombieAI.GetTargetObject().transform.position - zombieAI.transform.position;
				forward.y = 0;
				
				Quaternion rot = Quaternion.LookRotation(forward);
				
				zombieAI.transform.rotation = 
				Quaternion.RotateTowards(zombieAI.transform.rotation, rot, 5);
				zombieAI.agent.speed = 0;
				
				
			} else if (Time.time - lastModifiedTargetTime > 1.0f) {
				
				
				// The obstacle is turned off before the agent is turned on, so the zombie does not
				// block its own path.
				if (zombieAI.obstacle != null) {
					zombieAI.obstacle.enabled = false;
				}
				zombieAI.agent.enabled = true;
				
				float rate = 1;
				
				if (zombieAI.iZombieEnvironment != null) {
					rate = zombieAI.iZombieEnvironment.zombieMotionSpeed;
				}
				
				
				float remainDistance
						= Vector3.Distance(target, zombieAI.transform.position)
			 			- zombieAI.attackRange;
				
				zombieAI.agent.speed = originalSpeed * rate;
				zombieAI.agent.angularSpeed = originalAngularSpeed * rate;
				
				var currentTarget = zombieAI.GetTargetObject().transform.position;
				
				// The nearer the zombie gets, the more the destination follows the target: with
				// originalDistance 20 and 15 left, coerceValue is 0.25, a quarter of the way from
				// the first point to the target's current position. Vector3.Slerp clamps it to the
				// 0 to 1 range.
				var coerceValue = 1 - (remainDistance / originalDistance);
				
				target = Vector3.Slerp(originalTarget, currentTarget, coerceValue);
				
				zombieAI.agent.SetDestination(target);
				
				
				if (!zombieAI.agent.hasPath) {
					Debug.LogError("Zombie have no path:" + zombieAI.gameObject.name);
				}
				
				
				lastModifiedTargetTime = Time.time;
			} else {
				float rate = 1;
				
				if (zombieAI.iZombieEnvironment != null) {
					rate = zombieAI.iZombieEnvironment.zombieMotionSpeed;
				}
				
				float remainDistance
						= Vector3.Distance(target, zombieAI.transform.position)
			 			- zombieAI.attackRange;
				
				// Within 10 units of the attack range the speed factor is remaining/10 + 0.5, for
				// example 0.9 at 4 units and 0.5 at 0; farther away it is 1.
				zombieAI.agent.speed
					= originalSpeed * rate *
			 			((remainDistance < 10f) ? (remainDistance / 10f + 0.5f) : 1);
				
			}
		}
		
		// The hp check runs after the movement logic on every update, so an attack or movement
		// choice made earlier in the same update is followed by a change to die.
		if (zombieAI.hp <= 0) {
			stateMachine.changeToNextState(zombieAI.states["die"]);
		}
	}
	
	public override void DoExit() {
		//reset agent speed
		zombieAI.agent.speed = 0;
	}
}
