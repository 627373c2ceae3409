/*
 * Crawling zombie that uses a left-right attack and has no roar. Animation speed follows the
 * environment's motion speed. Head hits pick the "hit2" animation and body or explosion hits pick
 * "hit1". A stagger into "hit" happens only when freeHitTime has passed since the last one; for
 * head and body hits, accumulated damage must also exceed a share of maxHp.
 */
using UnityEngine;

public class FSMCrawlZombieAI : FSMZombieAI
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
		this.states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
		
		if (!isFree) {
			stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
	}
	
	protected override void resetAnimationSpeed ()
	{
		// Falls back to normal speed when there is no environment to supply a scale.
		float _speedScale = 1.0f;
		if (iZombieEnvironment != null) {
			_speedScale = iZombieEnvironment.zombieMotionSpeed;
			
		}
		foreach (AnimationState state in animation) {
			state.speed = 1.0f * _speedScale;
		}
	}
	
	public override void OnHeadAttacked (float damage)
	{
		this.OnGetDamage (damage * 2);
		((ZombieHitState)this.states["hit"]).animName = "hit2";
		
		if (hp > 0) {
			// With maxHp 100 and hitAccumulationRate 0.2, a stagger needs over 20 accumulated
			// damage as well as the cooldown. Zeroing the total afterwards makes the next stagger
			// need fresh damage.
			if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate) {
				stateMachine.changeToNextState (states ["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}
			
			iStoryController.addHeadShot (0);
		} else {
			// Guards against re-entering "die" and paying the headshot reward twice.
			if (stateMachine.currentState != states ["die"]) {
				stateMachine.changeToNextState (states ["die"]);
				iStoryController.addHeadShot ((int)(0.5f * gold * iStoryController.goldRate ()));
			}
		}
		
	}
	
	public override void OnBodyAttacked (float damage)
	{
		this.OnGetDamage (damage);
		((ZombieHitState)this.states["hit"]).animName = "hit1";
		if (hp > 0) {
			if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate) {
				stateMachine.changeToNextState (states ["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}
		} else {
			if (stateMachine.currentState != states ["die"]) {
				stateMachine.changeToNextState (states ["die"]);
			}
		}
	}
	
	public override void OnExplode (float damage)
	{
		this.OnGetDamage (damage);
		((ZombieHitState)this.states["hit"]).animName = "hit1";
		if (hp > 0) {
			// Explosions stagger on the cooldown alone and leave accumulationDamage untouched.
			if (Time.time - lastHitTime > freeHitTime) {
				stateMachine.changeToNextState (states ["hit"]);
				lastHitTime = Time.time;
			}
		} else {
			if (stateMachine.currentState != states ["die"]) {
				// Explosion kills are recorded for the daily task before the death transition.
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
				stateMachine.changeToNextState (states ["die"]);
			}
		}

	}
}
