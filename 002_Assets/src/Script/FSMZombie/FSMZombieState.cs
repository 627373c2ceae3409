/*
 * Holds the zombie states that FSMZombieAI drives. The attack state runs its own inner machine
 * from prepare, where idle plays for attackPrepareTime, to attack, where a clip plays for its
 * length, to reload, where idle plays for attackReloadTime, and then returns the outer machine to
 * idle. The left-right variant swaps only the attack step for a random attack1 or attack2. The die
 * state plays the death clip, then fades the body and destroys it. The fly state moves an
 * FSMFlyZombieAI along its facing and turns it toward its target.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieAttackLeftRightState : ZombieAttackState
{

	public ZombieAttackLeftRightState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine, zombieAI)
	{
	}

	/// <summary>
	/// Runs from the base constructor; prepare and reload are reused and only the attack step is
	/// swapped.
	/// </summary>
	protected override void initStates()
	{
		this.states["prepare"] = new ZombieAttackState.PrepareState(this.innerStateMachine, this);
		this.states["attack"] = new ZombieAttackLeftRightState.AttackState(this.innerStateMachine, this);
		this.states["reload"] = new ZombieAttackState.ReloadState(this.innerStateMachine, this);
	}

	/// <summary>
	/// Its name matches the base's protected AttackState, so the qualified name at 713 is what
	/// selects this class.
	/// </summary>
	private class AttackState : FSMBaseState
	{
		private ZombieAttackState parentState;
		private float startTime;
		private string attackName;

		public AttackState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
		{
			this.parentState = parentState;
			this.attackName = Random.Range(0, 2) == 0 ? "attack1" : "attack2";
		}

		public override void DoEnter()
		{
			this.startTime = Time.time;
			// The integer Range(0,2) yields 0 or 1, a 50/50 pick that is made again on every
			// entry.
			this.attackName = Random.Range(0, 2) == 0 ? "attack1" : "attack2";
			this.parentState.zombieAI.playAnimation(this.attackName);
		}

		public override void DoExecute()
		{
			if (Time.time - this.startTime > this.parentState.zombieAI.getAnimationTime(this.attackName))
			{
				this.stateMachine.changeToNextState(this.parentState.states["reload"]);
			}
		}

		public override void DoExit()
		{
		}
	}
}

public class ZombieAttackState : FSMBaseState
{
	public FSMZombieAI zombieAI;
	public Dictionary<string, FSMBaseState> states;
	/// <summary>
	/// Separate from the outer stateMachine: sub-states switch this one, and OnAttackOver switches
	/// the outer one.
	/// </summary>
	public FSMStateMachine innerStateMachine;
	public string animName;

	public ZombieAttackState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
	{
		this.zombieAI = zombieAI;
		this.innerStateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.initStates();
	}

	protected virtual void initStates()
	{
		this.states["prepare"] = new ZombieAttackState.PrepareState(this.innerStateMachine, this);
		this.states["attack"] = new ZombieAttackState.AttackState(this.innerStateMachine, this);
		this.states["reload"] = new ZombieAttackState.ReloadState(this.innerStateMachine, this);
	}

	public override void DoEnter()
	{

		if (this.animName == null)
		{
			// Defaults to attack unless animName was set before the first entry.
			animName = "attack";
		}

		// Every entry restarts the cycle at prepare.
		this.innerStateMachine.changeToNextState(this.states["prepare"]);
	}

	public override void DoExecute()
	{
		this.innerStateMachine.FSMUpdate();
		// Checked after the inner tick, so death interrupts an attack at any sub-step.
		if (this.zombieAI.hp <= 0)
		{
			this.stateMachine.changeToNextState(this.zombieAI.states["die"]);
		}
	}

	public override void DoExit()
	{
	}

	public void OnAttackOver()
	{
		this.stateMachine.changeToNextState(this.zombieAI.states["idle"]);
	}

	protected class PrepareState : FSMBaseState
	{
		private ZombieAttackState parentState;
		private float startTime;

		public PrepareState(FSMStateMachine stateMachine, ZombieAttackState parentState)
			: base(stateMachine)
		{
			this.parentState = parentState;
		}

		public override void DoEnter()
		{
			this.startTime = Time.time;
			this.parentState.zombieAI.playAnimation("idle");
		}

		public override void DoExecute()
		{
			// E.g. with attackPrepareTime 0.5, the zombie idles for just over half a second before
			// the swing.
			if (Time.time - this.startTime > this.parentState.zombieAI.attackPrepareTime)
			{
				this.stateMachine.changeToNextState(this.parentState.states["attack"]);
			}
		}

		public override void DoExit()
		{
		}
	}

	protected class AttackState : FSMBaseState
	{
		private ZombieAttackState parentState;
		private float startTime;

		public AttackState(FSMStateMachine stateMachine, ZombieAttackState parentState)
			: base(stateMachine)
		{
			this.parentState = parentState;
		}

		public override void DoEnter()
		{
			this.startTime = Time.time;
			this.parentState.zombieAI.playAnimation(this.parentState.animName);

		}

		public override void DoExecute()
		{
			if (Time.time - this.startTime > this.parentState.zombieAI.getAnimationTime(this.parentState.animName))
			{
				this.stateMachine.changeToNextState(this.parentState.states["reload"]);
			}
		}

		public override void DoExit()
		{
		}
	}

	protected class ReloadState : FSMBaseState
	{
		private ZombieAttackState parentState;
		private float startTime;

		public ReloadState(FSMStateMachine stateMachine, ZombieAttackState parentState)
			: base(stateMachine)
		{
			this.parentState = parentState;
		}

		public override void DoEnter()
		{
			this.startTime = Time.time;
			this.parentState.zombieAI.playAnimation("idle");
		}

		public override void DoExecute()
		{
			if (Time.time - this.startTime > this.parentState.zombieAI.attackReloadTime)
			{
				// Leaves the attack state entirely; a new attack starts only when another state
				// enters it again.
				this.parentState.OnAttackOver();
			}
		}

		public override void DoExit()
		{
		}
	}
}

public class ZombieDieState : FSMBaseState
{
	private FSMZombieAI zombieAI;

	private float startTime;

	public string animName;

	/// <summary>
	/// -1 means the fade has not started; DoEnter resets it so that a re-entry waits for the clip
	/// again.
	/// </summary>
	private float m_fTime = -1;


	public ZombieDieState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base (stateMachine)
	{
		this.zombieAI = zombieAI;
	}

	public override void  DoEnter()
	{
		if (this.animName == null)
		{
			this.animName = "die";
		}
		this.zombieAI.playAnimation(animName);
		this.startTime = Time.time;
		this.m_fTime = -1;
		this.zombieAI.OnZombieDie();
	}

	public override void  DoExecute()
	{
		
		// The fade starts once the clip's real duration has passed, and it climbs at
		// m_fDestruktionSpeed per second until it exceeds 1.
		if (Time.time - this.startTime > this.zombieAI.getAnimationTime(this.animName) && this.m_fTime < 0)
		{
			this.m_fTime = 0;
		}

		if (this.m_fTime >= 0)
		{
			this.m_fTime += Time.deltaTime * this.zombieAI.m_fDestruktionSpeed;
			this.zombieAI.fadeBody(this.m_fTime);
		}

		if (this.m_fTime > 1)
		{
			this.zombieAI.destroy();
		}
	}

	public override void  DoExit()
	{
	}
}

public class ZombieFlyState : FSMBaseState
{
	private FSMFlyZombieAI zombieAI;
	private Vector3 target;
	private float lastModifiedTargetTime;

	public string animName;


	public ZombieFlyState(FSMStateMachine stateMachine, FSMFlyZombieAI zombieAI) : base (stateMachine)
	{
		this.zombieAI = zombieAI;
	}

	public override void  DoEnter()
	{
		if (this.animName == null)
		{
			this.animName = "walk";
		}

		Debug.Log("DoEnter Walk state");
		this.zombieAI.playAnimation(this.animName);
	}

	public override void  DoExecute()
	{
		if (zombieAI.canMeleeAttack())
		{
			this.stateMachine.changeToNextState(this.zombieAI.states["attack"]);
		} else
		{
			float rate = 1f;
			if (this.zombieAI.iZombieEnvironment != null)
			{
				rate = this.zombieAI.iZombieEnvironment.zombieMotionSpeed;
			}
			// While straightFlyDistance remains, the zombie flies straight along its facing and
			// uses up that budget without turning.
			if (this.zombieAI.straightFlyDistance > 0)
			{
				float flyDistance = UnityEngine.Time.deltaTime * this.zombieAI.getSpeed() * rate;
				this.zombieAI.gameObject.transform.position = this.zombieAI.gameObject.transform.position + this.zombieAI.transform.rotation * new Vector3(0, 0, flyDistance);
				this.zombieAI.straightFlyDistance -= flyDistance;
			}else {
				this.zombieAI.gameObject.transform.position = this.zombieAI.gameObject.transform.position + this.zombieAI.transform.rotation * new Vector3(0, 0, UnityEngine.Time.deltaTime * this.zombieAI.getSpeed() * rate);

				// The rotation aims +Z at the target plus attackPositionOffset, roll is removed,
				// and the turn is capped at angularSpeed degrees per second.
				Quaternion q = Quaternion.FromToRotation(new Vector3(0,0,1), -this.zombieAI.transform.position + zombieAI.target + this.zombieAI.attackPositionOffset);


				///export rotation from q
				q.eulerAngles = new Vector3(q.eulerAngles.x, q.eulerAngles.y, 0);
				Quaternion toRotation = Quaternion.RotateTowards(this.zombieAI.gameObject.transform.rotation, q, UnityEngine.Time.deltaTime * this.zombieAI.angularSpeed);

				this.zombieAI.gameObject.transform.rotation = toRotation;}
		}

		// Death is checked after movement, so the final move still happens in the frame hp reaches
		// zero.
		if (this.zombieAI.hp <= 0)
		{
			this.stateMachine.changeToNextState(this.zombieAI.states["die"]);
		}


	}

	public override void  DoExit()
	{
	}
}
