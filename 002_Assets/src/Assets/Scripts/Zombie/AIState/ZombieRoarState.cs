/*
 * Zombie state that plays a roar animation ("roar" unless animName is set) and returns to "idle"
 * after the clip's length. Unlike the hit state, the timer restarts on every entry.
 */
using UnityEngine;

public class ZombieRoarState:FSMBaseState {
	
	private FSMZombieAI zombieAI;
	
	private float startTime;
	
	public string animName;
	
	public ZombieRoarState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
			: base(stateMachine) {
		this.zombieAI = zombieAI;
	}
	
	public override void DoEnter() {
		if (animName == null) {
			animName = "roar";
		}
		
		startTime = Time.time;
		zombieAI.playAnimation(animName);
		Debug.Log("Hit Time:" + zombieAI.animation[animName].time);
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
