/*
 * Ranged zombie that plays a "throw" attack animation and, in attackTarget, spawns throwObject at
 * throwTransform. The spawned object gets a new Rigidbody and a single force that carries it
 * toward the target. The zombie never melees, and nothing is thrown when throwObject is unassigned
 * or hp is zero or below.
 */
using UnityEngine;

public class FSMRemoteZombieAI : FSMZombieAI
{
    public Transform throwTransform;
    public GameObject throwObject;

    public override void initStates ()
    {
        this.stateMachine = new FSMStateMachine ();
        this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
        this.states ["idle"] = new ZombieIdleState (stateMachine, this);
        this.states ["walk"] = new ZombieWalkState (stateMachine, this);
        this.states ["attack"] = new ZombieAttackState (stateMachine, this);
        this.states ["die"] = new ZombieDieState (stateMachine, this);
        this.states ["hit"] = new ZombieHitState (stateMachine, this);

        ((ZombieAttackState)this.states ["attack"]).animName = "throw";

        this.states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
        
        if (!isFree) {
            stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
    }

    public override void attackTarget(AttackDirection attackDirection)
    {
        if (hp > 0)
        {
			if (throwObject != null)
			{
				var newBomb   = Instantiate(throwObject, throwTransform.position, Quaternion.identity) as GameObject ;
				newBomb.SetActive(true);
				var rigidTemp = newBomb.AddComponent<Rigidbody>();

				Vector3 bombPos = newBomb.transform.position;
				// Aims at the target's exact origin, with no random jitter or height offset.
				Vector3 targetPos  = GetTargetObject().gameObject.transform.position;

				float _time          = 0.5f;
				float _xxoffset      = bombPos.x - targetPos.x;
				float _yyoffset      = bombPos.y - targetPos.y;
				float _zzoffset      = bombPos.z - targetPos.z;

				// Offsets are bomb minus target: a target 3 units along +z gives _zzoffset -3 and
				// forcez = -150 * -3 / 0.5 = 900. forcey adds a fixed 400 of lift.
				float forcex         = -150.0f * _xxoffset/_time;
				float forcez         = -150.0f * _zzoffset/_time;
				float forcey         = 800f * _time - 150.0f*_yyoffset/_time;

				rigidTemp.rigidbody.AddForceAtPosition(new Vector3(forcex, forcey, forcez), bombPos);
			}
        }
    }
}
