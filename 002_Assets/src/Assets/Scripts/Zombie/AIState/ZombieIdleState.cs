/*
 * Zombie state that plays an idle animation ("idle" by default) and each update checks for a
 * target to leave for.
 */
using UnityEngine;

public class ZombieIdleState:FSMBaseState {
	
	private FSMZombieAI zombieAI;
	
	public string animName;
	
	public ZombieIdleState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
			: base(stateMachine) {
		this.zombieAI = zombieAI;
	}
	
	public override void DoEnter() {

		if (animName == null) {
			animName = "idle";
		}
		
		zombieAI.playAnimation(animName);

	}
	
	public override void DoExecute() {
		GameObject target = zombieAI.GetTargetObject();
		if (target != null) {
			// A target within melee range and angle goes to attack; any other target goes to walk
			// only while the zombie is not free, and with no target the zombie stays idle.
			if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular()) {
				stateMachine.changeToNextState(zombieAI.states["attack"]);
			} else {
				
				if (!zombieAI.isFree)
					stateMachine.changeToNextState(zombieAI.states["walk"]);
			}
		}
	}
	
	public override void DoExit() {
		
	}
}
