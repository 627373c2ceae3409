/*
 * Dog enemy whose state table has no "hit" entry, so damage never staggers it. The handlers only
 * double head damage, record headshots and change to "die" when hp reaches zero or below, checking
 * first that it is not already dying. Explosion kills also count toward the daily task.
 */
using UnityEngine;

public class FSMDogAI : FSMZombieAI
{
	public override void initStates ()
	{
		this.stateMachine = new FSMStateMachine ();
		this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
		this.states ["idle"] = new ZombieIdleState (stateMachine, this);
		this.states ["walk"] = new ZombieWalkState (stateMachine, this);
		this.states ["attack"] = new ZombieAttackState (stateMachine, this);
		this.states ["die"] = new ZombieDieState (stateMachine, this);

		this.states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
		
		// isFree picks whether the dog starts idle or wanders in freeWalk.
		if (!isFree) {
			stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
	}
	
	public override void OnHeadAttacked (float damage)
	{
		this.OnGetDamage (damage * 2);
		if (hp > 0) {
			// A surviving headshot is still recorded, with zero gold.
			iStoryController.addHeadShot (0);
		} else {
			if (stateMachine.currentState != states ["die"]) {
				stateMachine.changeToNextState (states ["die"]);
				// Kill reward is half of gold times goldRate, truncated to an int.
				iStoryController.addHeadShot ((int)(0.5f * gold * iStoryController.goldRate ()));
			}
		}
	}

	public override void OnBodyAttacked (float damage)
	{
		this.OnGetDamage (damage);
		if (hp <= 0 && stateMachine.currentState != states ["die"]) {
			stateMachine.changeToNextState (states ["die"]);
		}
		
	}

	public override void OnExplode (float damage)
	{
		this.OnGetDamage (damage);
		if (hp <= 0 && stateMachine.currentState != states ["die"]) {
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
			stateMachine.changeToNextState (states ["die"]);
		}
	}
}
