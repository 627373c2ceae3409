/*
 * Zombie state that plays the hit animation ("hit" unless animName is set) and returns to the
 * zombie's "idle" state once that clip's length has passed since it started.
 */
using UnityEngine;

public class ZombieHitState:FSMBaseState {
	
	private FSMZombieAI zombieAI;
	
	private float startTime;

	public string animName;
	
	public ZombieHitState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
			: base(stateMachine) {
		this.zombieAI = zombieAI;
	}
	
	public override void DoEnter() {
		if (animName == null) {
			animName = "hit";
		}
		
		// The clip is rewound and replayed only if the previous one has finished, so repeated hits
		// during a running clip do not restart it or extend the timer.
		if (Time.time - startTime > zombieAI.getAnimationTime(animName)) {
			startTime = Time.time;
			zombieAI.getAnimation(animName).time = 0;
			zombieAI.playAnimation(animName);
		}
	}
	
	public override void DoExecute() {
		//if AnimationStop,goto next state
		if (Time.time - startTime > zombieAI.getAnimationTime(animName)) {
			stateMachine.changeToNextState(zombieAI.states["idle"]);
		}
	}
	
	public override void DoExit() {
		
	}
	
}
