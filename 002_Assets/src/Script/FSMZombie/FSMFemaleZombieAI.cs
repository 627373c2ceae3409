/*
 * Female zombie that chooses a random gait when its states are built and may randomize its
 * animation speed. Each damage handler sets the death animation before checking hp, so the blow
 * that kills picks how she falls: "fallBack" for head and explosion hits, "fallToFace" for body
 * hits. Staggers use the same cooldown and accumulated-damage gate as the other variants, and
 * explosions skip the accumulated-damage check.
 */
using UnityEngine;

public class FSMFemaleZombieAI : FSMZombieAI
{
    public float shambleSpeed = 1.0f;
	
	public override void initStates()
	{
		this.stateMachine = new FSMStateMachine();
		this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(stateMachine, this);
		this.states["walk"] = new ZombieWalkState(stateMachine, this);
		this.states["attack"] = new ZombieAttackLeftRightState(stateMachine, this);
		this.states["die"] = new ZombieDieState(stateMachine, this);
		this.states["hit"] = new ZombieHitState(stateMachine, this);
		
		((ZombieDieState)this.states["die"]).animName = "fallToFace";
		
		string _animName = "walk";
		// The integer Random.Range excludes its upper bound, so this yields 0 or 1 with equal
		// odds.
		int _rand = Random.Range(0, 2);
		switch(_rand)
		{
		case 0:
			_animName = "walk";
			break;
		case 1:
			_animName = "shamble";
			// Only the shamble gait changes movement speed, to shambleSpeed.
			speed     = shambleSpeed;
			break;
		}
		((ZombieWalkState)this.states["walk"]).animName = _animName;

		this.states["freeWalk"] = new ZombieFreeWalkState(stateMachine, this);
		((ZombieFreeWalkState)this.states["freeWalk"]).walkAnimName    = _animName;
		
		if(!isFree){
			stateMachine.changeToNextState(states["idle"]);
		}else{
			stateMachine.changeToNextState(states["freeWalk"]);
		}
	}
	
	protected override void resetAnimationSpeed()
	{
		// Without an environment the speed is randomized within ±20%, e.g. 0.9 or 1.15. When an
		// environment exists its zombieMotionSpeed replaces the random value.
		float _speedScale = 1 + Random.Range(-0.2f,0.2f);
		if(iZombieEnvironment!=null){
			_speedScale = iZombieEnvironment.zombieMotionSpeed;
			
		}
		foreach(AnimationState state in animation)
		{	
			state.speed = 1.0f * _speedScale;
		}
	}

    public override void OnHeadAttacked(float damage)
    {
        this.OnGetDamage(damage * 2);
        ((ZombieHitState)this.states["hit"]).animName = "hit2";
		((ZombieDieState)this.states["die"]).animName = "fallBack";
        if (hp > 0)
        {
			// Staggers only after freeHitTime has passed and accumulated damage exceeds maxHp *
			// hitAccumulationRate, then resets both trackers.
			if(Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate){
            	stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}
			
			iStoryController.addHeadShot(0);
        }
        else
        {
            // Prevents a second death transition and a second gold reward.
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
				iStoryController.addHeadShot((int)(0.5f * gold * iStoryController.goldRate()));
            }
        }
    }

    public override void OnBodyAttacked(float damage)
    {
		this.OnGetDamage(damage);
        ((ZombieHitState)this.states["hit"]).animName = "hit1";
		((ZombieDieState)this.states["die"]).animName = "fallToFace";
        if (hp > 0)
        {
			if(Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate){
            	stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}
        }
        else
        {
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
            }
        }
    }

    public override void OnExplode(float damage)
    {
        this.OnGetDamage(damage);
        ((ZombieHitState)this.states["hit"]).animName = "hit1";
		((ZombieDieState)this.states["die"]).animName = "fallBack";
        if (hp > 0)
        {
			// Explosions stagger on the cooldown alone and leave accumulationDamage as it is.
			if(Time.time - lastHitTime > freeHitTime){
            	stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
			}
        }
        else
        {
            if (stateMachine.currentState != states["die"])
            {            
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
                stateMachine.changeToNextState(states["die"]);
            }
        }
    }
}
