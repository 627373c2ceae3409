/*
 * Running variant of the female zombie. Its initStates always uses "zombieRun" for walking and
 * "shamble" for free walking, skipping the parent's random gait and its shambleSpeed change. It
 * keeps the parent's damage handlers, death animation switching and randomized animation speed.
 */
using UnityEngine;

public class FSMRunAI : FSMFemaleZombieAI
{
	public override void initStates ()
	{
		this.stateMachine = new FSMStateMachine ();
		this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
		this.states ["idle"] = new ZombieIdleState (stateMachine, this);
		this.states ["walk"] = new ZombieWalkState (stateMachine, this);
		this.states ["attack"] = new ZombieAttackLeftRightState (stateMachine, this);
		this.states ["die"] = new ZombieDieState (stateMachine, this);
		this.states ["hit"] = new ZombieHitState (stateMachine, this);
		
		((ZombieDieState)this.states ["die"]).animName = "fallToFace";
		
		((ZombieWalkState)this.states ["walk"]).animName = "zombieRun";
		
		this.states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
		((ZombieFreeWalkState)this.states ["freeWalk"]).walkAnimName = "shamble";
		
		if (!isFree) {
			stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
	}
}
