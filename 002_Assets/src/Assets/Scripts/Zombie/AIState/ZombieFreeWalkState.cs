/*
 * Zombie state that runs its own inner state machine, alternating between idling for a random time
 * and walking to positions supplied by the zombie's delegate. Each update it advances the inner
 * machine first and then hands the outer machine to the zombie's "walk" state once isFree is
 * false. The two inner states reach the zombie, the animation names and each other through the
 * parent's fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieFreeWalkState:FSMBaseState {
	
	private FSMZombieAI zombieAI;
	
	public Dictionary<string, FSMBaseState> states;
	
	public FSMStateMachine innerStateMachine;
	
	/* animation name*/
	public string walkAnimName = "walk";
	
	public string idleAnimName = "idle";
	
	public ZombieFreeWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
			: base(stateMachine) {
		this.zombieAI = zombieAI;

		// The inner machine must exist before initStates, because both inner states are built
		// around it.
		innerStateMachine = new FSMStateMachine();
		states = new Dictionary<string, FSMBaseState>();
		walkAnimName = "walk";
		idleAnimName = "idle";
		initStates();
	}
	
	private void initStates() {
		states["idle"] = new IdleState(innerStateMachine, this);
		states["walk"] = new WalkState(innerStateMachine, this);
	}
	
	public override void DoEnter() {
		// Every entry into free-walk begins by idling.
		innerStateMachine.changeToNextState(states["idle"]);
	}
	
	public override void DoExecute() {
		innerStateMachine.FSMUpdate();
		
		if (!zombieAI.isFree) {
			stateMachine.changeToNextState(zombieAI.states["walk"]);
		}
	}
	
	public override void DoExit() {
		
	}
	
	class WalkState : FSMBaseState {
		private ZombieFreeWalkState parentState;
		
		private Vector3 destination;
		
		public WalkState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState):base(stateMachine) {
			this.parentState = parentState;
		}
		
		public override void DoEnter() {
			// Without a position delegate there is nowhere to go, so the walk falls back to idle
			// at once.
			if (parentState.zombieAI.GetNextFreeWalkPositionDelegate == null) {
				Debug.LogError("Check GetNextFreeWalkPositionDelegate failed");
				stateMachine.changeToNextState(parentState.states["idle"]);
				return;
			}
			destination = parentState.zombieAI.GetNextFreeWalkPositionDelegate();
			Debug.Log("Get destination:" + destination);
			
			parentState.zombieAI.PlayAnimationNow(parentState.walkAnimName);
			Debug.Log("parentState.walkAnimName:" + parentState.walkAnimName);

			parentState.zombieAI.agent.enabled = true;
			// The agent speed is the environment rate itself (1 by default), and the turn speed is
			// half the zombie's angularSpeed times that rate; for example angularSpeed 120 at rate
			// 1.5 gives 90.
			float rate = 1;
			
			if (parentState.zombieAI.iZombieEnvironment != null) {
				rate = parentState.zombieAI.iZombieEnvironment.zombieMotionSpeed;
			}
				
			parentState.zombieAI.agent.speed = rate;
			parentState.zombieAI.agent.angularSpeed
					= parentState.zombieAI.angularSpeed * rate / 2;
			parentState.zombieAI.agent.SetDestination(destination);
		}
		
		public override void DoExecute() {
			// No pending path and no current path means the destination has been reached or could
			// not be used, so the zombie goes back to idle.
			if (!parentState.zombieAI.agent.pathPending && !parentState.zombieAI.agent.hasPath) {
				stateMachine.changeToNextState(parentState.states["idle"]);
			}
		}
		
		public override void DoExit() {
			// Zeroing both speeds stops the agent when the walk is left early.
			parentState.zombieAI.agent.speed = 0;
			parentState.zombieAI.agent.angularSpeed = 0;
		}
	}
	
	class IdleState:FSMBaseState {
		private ZombieFreeWalkState parentState;
		
		private float startTime;
		
		private float idleTime;
		
		public IdleState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState)
			: base(stateMachine) {
			this.parentState = parentState;
		}
		
		public override void DoEnter() {
			// Idle lasts a random 0 to 3 seconds from entry.
			idleTime = Random.Range(0F, 3F);
			
			parentState.zombieAI.playAnimation(parentState.idleAnimName);
			
			startTime = Time.time;
		}
		
		public override void DoExecute() {
			if (Time.time - startTime > idleTime) {
				// After the idle time, there is a 30% chance to walk; otherwise the inner machine
				// is sent to idle again.
				if (Random.Range(0, 1F) < 0.3F) {
					Debug.Log("Into walk State");
					stateMachine.changeToNextState(parentState.states["walk"]);
				} else {
					stateMachine.changeToNextState(parentState.states["idle"]);
				}
			}
		}
		
		public override void DoExit() {
			
		}
	}
	
	
	
}
