/*
 * Runs a boss enemy that starts by throwing objects from range and switches to melee once its
 * health first falls below 90% of maxHp. initStates builds the named state table, sets the attack
 * animation to "throw" and adds a "roar" state. initZombieProps and initZombieHAE set maxHp and
 * lastCheckedHp. Each damage handler applies damage, may move to "die", then calls checkBossState.
 * That method compares hp with lastCheckedHp to find crossings of the 90%, 60% and 30% marks.
 * attackTarget reads isMeleeAttack to choose between spawning a thrown object and sending damage
 * directly.
 */
using UnityEngine;

public class FSMBossAI : FSMZombieAI
{
    public float meleeAttackRange = 3f;
    public float rangeAttackRange = 10f;
    public Transform throwTransform;
    public GameObject throwObject;
    /// <summary>
    /// Stays false until the 90% crossing in checkBossState; attackTarget uses it to choose the
    /// throw path or the direct melee hit.
    /// </summary>
    private bool isMeleeAttack;
    /// <summary>
    /// Health as it stood at the previous checkBossState call; a threshold only counts when this is
    /// above the mark and the new hp is below it.
    /// </summary>
    private float lastCheckedHp;

    public override void initStates ()
    {
        this.stateMachine = new FSMStateMachine ();
        this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
        this.states ["idle"] = new ZombieIdleState (stateMachine, this);
        this.states ["walk"] = new ZombieWalkState (stateMachine, this);
        this.states ["attack"] = new ZombieAttackState (stateMachine, this);
        this.states ["die"] = new ZombieDieState (stateMachine, this);
        this.states ["hit"] = new ZombieHitState (stateMachine, this);
        // Never entered at start; checkBossState switches to it at each health threshold crossing.
        this.states ["roar"] = new ZombieRoarState (stateMachine, this);

        ((ZombieAttackState)this.states ["attack"]).animName = "throw";

        this.states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
        
        if (!isFree) {
            stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
    }

	protected override void initZombieProps()
	{
		base.initZombieProps ();
		maxHp = hp;
		lastCheckedHp = hp;
		// Starts with the long range, matching the throw attack, until checkBossState swaps in
		// meleeAttackRange.
		attackRange = rangeAttackRange;
		isMeleeAttack = false;

		// Stored for OnStep, which sends the camera shake message to it.
		cameraObject = Camera.main.gameObject;
	}

	protected override void initZombieHAE()
	{
        // endlessMode & story
        if (mission != null)
        {
            this.hp   *= mission.hp_rate;
            this.attackPoint *= mission.attack_Rate;
			// Keeps the first threshold check relative to the scaled health, not the unscaled
			// value.
			lastCheckedHp = this.hp;
        }
        else if (endlessZombieProfile != null)
        {
            this.hp   *= endlessZombieProfile.hp_rate;
            this.attackPoint *= endlessZombieProfile.attack_Rate;
        }
		
		// Thresholds are fractions of the scaled health, e.g. hp 1000 with hp_rate 1.5 gives maxHp
		// 1500 and a first mark at 1350.
		maxHp = hp;
	}

    public override void attackTarget(AttackDirection attackDirection)
    {
        if (hp > 0)
        {
			if(!isMeleeAttack){
				if (throwObject != null)
				{
					var newBomb   = Instantiate(throwObject, throwTransform.position, Quaternion.identity) as GameObject ;
					newBomb.SetActive(true);
					var rigidTemp = newBomb.AddComponent<Rigidbody>();
					
					Vector3 bombPos = newBomb.transform.position;
					// The aim point is jittered up to 0.25 on x and z and raised 0.7 above the
					// target's origin.
					Vector3 targetPos  = GetTargetObject().transform.position + new Vector3(Random.Range(-0.25f,0.25f),0.7f,Random.Range(-0.25f,0.25f));
					
					float _time          = 0.5f;
					float _xxoffset      = bombPos.x - targetPos.x;
					float _yyoffset      = bombPos.y - targetPos.y;
					float _zzoffset      = bombPos.z - targetPos.z;
					
					// Offsets are bomb minus target, so the minus sign pushes toward the target: a
					// bomb 2 units east gives forcex = -100 * 2 / 0.5 = -400. forcey adds a fixed
					// 250 of lift and corrects for height difference.
					float forcex         = -100f * _xxoffset/_time;
					float forcez         = -100f * _zzoffset/_time;
					float forcey         = 500f * _time - 100f*_yyoffset/_time;
					
					rigidTemp.rigidbody.AddForceAtPosition(new Vector3(forcex, forcey, forcez), bombPos);
				}
			}else{
				if(attackAudio!=null && GameSetting.GetInstance().playerConfiguration.isSoundOn ){
					AudioSource.PlayClipAtPoint(attackAudio, transform.position);
				}

                // The melee hit is delivered through SendMessage with a Damage that carries
                // attackPoint and this boss.
                GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
			}
        }
    }

    public override void OnHeadAttacked(float damage)
    {
        this.OnGetDamage(damage * 2);

        if (hp <= 0)
        {
            // Prevents re-entering "die" and paying the headshot gold twice.
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
                // Headshot kill reward is half the gold scaled by goldRate and truncated, e.g.
                // gold 30 at rate 1 gives 15.
                iStoryController.addHeadShot((int)(0.5f * gold * iStoryController.goldRate()));
            }
        }
        else
        {
            iStoryController.addHeadShot(0);
        }

		// After a kill this still runs, but its hp > 0 tests skip every roar.
		checkBossState();
    }
	
    public override void OnBodyAttacked(float damage)
    {
        this.OnGetDamage(damage);
        if (hp <= 0 && stateMachine.currentState != states["die"])
        {
            stateMachine.changeToNextState(states["die"]);
        }
		checkBossState();
    }
	
    public override void OnExplode(float damage)
    {
        this.OnGetDamage(damage);
		if (hp <= 0 && stateMachine.currentState != states["die"])
        {
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
            stateMachine.changeToNextState(states["die"]);
        }
		checkBossState();
    }
	
	private void checkBossState(){
		// Comparisons are strict: with maxHp 1000, a drop from 950 to 880 triggers, but a previous
		// value of exactly 900 does not. One large hit can cross several marks and run each block
		// in turn.
		if (hp > 0 && lastCheckedHp > 0 && hp < maxHp * 0.9f && lastCheckedHp > maxHp * 0.9f)
		{
			attackRange = meleeAttackRange;
			isMeleeAttack = true;
			// Replacing the dictionary entry only takes effect the next time the machine changes
			// to "attack".
			states ["attack"] = new ZombieAttackLeftRightState(stateMachine, this);
			
			stateMachine.changeToNextState(states ["roar"]);
			if(dieAudio!=null && GameSetting.GetInstance().playerConfiguration.isSoundOn)
			{
				AudioSource.PlayClipAtPoint(dieAudio, transform.position, 1.0f);
			}
		}
		
		// The 60% and 30% marks only roar and play the sound; they do not change attack mode.
		if (hp > 0 && lastCheckedHp > 0 && hp < maxHp * 0.6f && lastCheckedHp > maxHp * 0.6f)
		{
			stateMachine.changeToNextState(states ["roar"]);
			
			if(dieAudio!=null && GameSetting.GetInstance().playerConfiguration.isSoundOn)
			{
				AudioSource.PlayClipAtPoint(dieAudio, transform.position, 1.0f);
			}
		}
		
		if (hp > 0 && lastCheckedHp > 0 && hp < maxHp * 0.3f && lastCheckedHp > maxHp * 0.3f)
		{
			stateMachine.changeToNextState(states ["roar"]);
			
			if(dieAudio!=null && GameSetting.GetInstance().playerConfiguration.isSoundOn)
			{
				AudioSource.PlayClipAtPoint(dieAudio, transform.position, 1.0f);
			}
		}
		
		// Must run last so every threshold test above compares against the previous call's health.
		lastCheckedHp = hp;
	}
	
	private GameObject cameraObject;
    public void OnStep()
    {
		float distance = getDistance ();
		float strength = 0.0f;
		if (distance < 30f) {
			strength = (30f - distance) / 30f * 0.2f;
		}
        // Shake falls off linearly to zero at 30 units: distance 15 gives (30 - 15) / 30 * 0.2 =
        // 0.1, and distance 0 gives 0.2. The message is still sent when strength is 0.
        cameraObject.SendMessage("boom", strength);
    }
}
