/*
 * Runs one zombie's behaviour. Start finds the scene's player or endless controller and the story
 * controller, subscribes to their speed and target handlers, prepares animation, navigation and
 * head/body parts, builds six named states, then scales hp and attack from the mission or endless
 * profile. After the level's first second, each Update forces idle when there is no target, ticks
 * the state machine, drains freeRate and sometimes plays ambient sound. Head, body, explosion and
 * burn damage lower hp and switch to the hit or die state. The state classes call back here for
 * distance, facing, animation timing, attacks, and the death fade and removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FSMZombieAI : MonoBehaviour
{

	/// <summary>
	/// attackTarget sends plain ApplyDamage for unknow, and the directional message names for left
	/// and right.
	/// </summary>
	public enum AttackDirection
	{
		unknow,
		left,
		right
	}

	/// <summary>
	/// The three debug fields are written by InMeleeAttackRange and InMeleeAttackAngular; debugInfo
	/// is 1 or 2 for in or out of range, and 3 or 4 for facing or not facing.
	/// </summary>
	public float debugDistance;
	public float debugAngular;
	public int debugInfo;

	/// <summary>
	/// initZombieHAE checks mission first, so it wins when both mission and endlessZombieProfile
	/// are set.
	/// </summary>
	public StaticMissionContent.Mission mission;
	public EndlessZombieProfile endlessZombieProfile;


	/// <summary>
	/// On death these renderers get the dissolve shader, and fadeBody drives their _Amount.
	/// </summary>
	public Renderer[] mRenderers;

	protected Shader shaderDissolve;

	/// <summary>
	/// The die state adds this much fade per second, so 0.5 takes about 2 seconds to pass 1 and
	/// reach destroy.
	/// </summary>
	[HideInInspector]
	public float m_fDestruktionSpeed = 0.5f;
	protected float m_fTime;

	public GameObject zombieObject;

	/// <summary>
	/// getSpeed adds a fresh random 0.1–0.5 to this on every call.
	/// </summary>
	public float speed = 1.5f;
	[HideInInspector]
	public float angularSpeed = 360f;


	public float attackPoint = 1f;

	public float hp = 100;
	/// <summary>
	/// Captured after scaling in initZombieHAE; it is the base for the hit-reaction threshold.
	/// </summary>
	protected float maxHp;

    public int exp;

	public NavMeshAgent agent;
	[HideInInspector]
	public NavMeshObstacle obstacle;
	/// <summary>
	/// Replaced by the environment's enemyTag whenever an environment object is found.
	/// </summary>
	public string enemyTag = "Player";

	/// <summary>
	/// The distance must be strictly below this; the two times are seconds for the attack prepare
	/// and reload sub-states.
	/// </summary>
	public float attackRange = 3f;
	public float attackReloadTime = 0.5f;
	public float attackPrepareTime = 0.5f;

	/// <summary>
	/// A kill pays gold times goldRate through addCash, and a head kill also adds half of that
	/// through addHeadShot.
	/// </summary>
	public int gold = 10;

	protected ZombieHead zombieHead;
	protected ZombieBody zombieBody;

	[HideInInspector]
	public IZombieEnvironment iZombieEnvironment;
	[HideInInspector]
	public IStoryController iStoryController;

	protected GameObject storyGameObject;

	/// <summary>
	/// A head or body hit starts a hit reaction only if more than freeHitTime seconds have passed
	/// and damage since the last reaction exceeds maxHp times hitAccumulationRate, e.g. more than
	/// 10 when maxHp is 100.
	/// </summary>
	public float freeHitTime = 1f;
	public float hitAccumulationRate = 0.1f;

	[HideInInspector]
	public float lastHitTime;
	/// <summary>
	/// Reset to 0 only when a head or body hit triggers the hit state; explosions add to it but do
	/// not clear it.
	/// </summary>
	protected float accumulationDamage;

	[HideInInspector]
	public Animation animation;
	public Transform followTarget;

	protected FSMStateMachine stateMachine;
	/// <summary>
	/// Keys are idle, walk, attack, die, hit and freeWalk; states and damage handlers switch by
	/// these keys.
	/// </summary>
	public Dictionary<string, FSMBaseState> states;

	public Func<Vector3> GetNextFreeWalkPositionDelegate;

	public Action<FSMZombieAI> OnGetIntoNotFreeStateDelegate;

	/// <summary>
	/// Remaining free time in seconds; writing this field directly skips the setter's callback.
	/// </summary>
	public float _freeRate;

	/// <summary>
	/// True exactly when hp is above zero.
	/// </summary>
	public bool isLive
	{
		get
		{
			if (hp > 0)
			{
				return true;
			}
			return false;
		}
	}

	public float freeRate
	{
		get{
			return this._freeRate;
		}
		// The callback fires only on the crossing from positive to zero or below; e.g. 0.02 minus
		// a 0.03 frame gives -0.01 and fires once, and later writes do not fire because the old
		// value is no longer positive.
		set{
			var oldValue = this._freeRate;
			this._freeRate = value;
			if(this._freeRate <= 0 && oldValue > 0 && this.OnGetIntoNotFreeStateDelegate != null)
			{
				this.OnGetIntoNotFreeStateDelegate(this);
			}
		}
	}

	public bool isFree
	{
		get{
			if(this.freeRate <= 0)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Props come first so the environment, animation and agent exist before the states are built
	/// and the first one is entered; hp scaling runs last, so maxHp holds the scaled value.
	/// </summary>
	void Start()
	{
		initZombieProps();
		this.initStates();
		this.initZombieHAE();
	}


	protected virtual void initZombieProps()
	{
		this.shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");

		obstacle = gameObject.GetComponent<NavMeshObstacle>();

		// When the player object is missing, the endless controller becomes the environment, and
		// its state machine object becomes storyGameObject.
		GameObject environmentObject = GameObject.Find("!!!FPS Player Main");

		if (environmentObject == null)
		{
			environmentObject = GameObject.Find("EndlessSniperController");
			this.storyGameObject = environmentObject.GetComponent<EndlessSniperController>().endlessSniperSFSM.gameObject;
		}

		if (environmentObject != null)
		{
			this.iZombieEnvironment = environmentObject.GetComponent<PlayerPropsManager>();
			if (this.iZombieEnvironment == null)
			{
				this.iZombieEnvironment = environmentObject.GetComponent<EndlessSniperController>();
			}

			// These subscriptions are removed again in OnZombieDie, and the target one again in
			// destroy.
			this.iZombieEnvironment.updatezombieMotionSpeedHandle += this.resetPlayingAnimationSpeed;
			this.iZombieEnvironment.updateZombieTargetHandle += this.OnUpdateZombieTarget;

			if (this.iZombieEnvironment.canAtmSound())
			{
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				// The sound plays one fifth of the way from the player toward the zombie; e.g.
				// with the player at the origin and the zombie at (10,0,0) it plays at (2,0,0).
				// The integer Range(1,4) picks clip 1, 2 or 3.
				AudioSource.PlayClipAtPoint(Resources.Load("audio/atm" + UnityEngine.Random.Range(1,4), typeof(AudioClip)) as AudioClip, iZombieEnvironment.position - (iZombieEnvironment.position - this.transform.position) * 1 / 5);
			}
				// The integer Range(0,5) returns 0 to 4, so the help clip has a one-in-five
				// chance.
				if (UnityEngine.Random.Range(0, 5) == 0)
				{
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
						AudioSource.PlayClipAtPoint(Resources.Load("audio/help", typeof(AudioClip)) as AudioClip, iZombieEnvironment.position);
					}
				}

			}
			this.enemyTag = this.iZombieEnvironment.enemyTag;

			if (GameObject.Find("StoryController") != null)
			{
				this.iStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();
			}
			else
			{
				this.iStoryController = environmentObject.GetComponent<EndlessSniperController>();
			}
			// Filled from the story controller only when the endless fallback above has not
			// already set it.
			if(this.storyGameObject == null)
			{
				this.storyGameObject = this.iStoryController.currentStoryGameObject;
			}

		}



		if (obstacle != null)
		{
			this.obstacle.enabled = false;
		}

		if (zombieObject == null)
		{
			zombieObject = gameObject;
		}

		animation = zombieObject.GetComponent<Animation>();
		// Needs the animation found on the line above.
		resetAnimationSpeed();
		agent = zombieObject.GetComponent<NavMeshAgent>();

		if (agent == null)
		{
			agent = zombieObject.AddComponent<NavMeshAgent>();
		}

		agent.ActivateCurrentOffMeshLink(true);

		// The first object carrying enemyTag becomes the default chase target.
		if (GameObject.FindGameObjectWithTag(enemyTag) != null)
		{
			followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
		}

		// Head and body are used for colliders on death, for placing the burn effect and for
		// bodyPosition.
		zombieHead = GetComponentInChildren<ZombieHead>();
		zombieBody = GetComponentInChildren<ZombieBody>();


	}

	protected virtual void initZombieHAE()
	{
		if (this.mission != null)
		{
			// With neither profile, hp stays as set; e.g. hp 100 with hp_rate 1.5 gives 150, which
			// then becomes maxHp.
			this.hp *= this.mission.hp_rate;
			this.attackPoint *= this.mission.attack_Rate;
		} else if (this.endlessZombieProfile != null)
		{
			
			this.hp *= this.endlessZombieProfile.hp_rate;
			this.attackPoint *= this.endlessZombieProfile.attack_Rate;
		}

		this.maxHp = this.hp;
	}

	public virtual void initStates()
	{
		this.stateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(this.stateMachine, this);
		this.states["walk"] = new ZombieWalkState(this.stateMachine, this);
		this.states["attack"] = new ZombieAttackState(this.stateMachine, this);
		this.states["die"] = new ZombieDieState(this.stateMachine, this);
		this.states["hit"] = new ZombieHitState(this.stateMachine, this);
		this.states["freeWalk"] = new ZombieFreeWalkState(this.stateMachine, this);
		// A zombie whose freeRate is already positive starts in freeWalk, and every other zombie
		// starts idle.
		if(this.isFree == false)
		{
			this.stateMachine.changeToNextState(states["idle"]);
		}
		else
		{
			this.stateMachine.changeToNextState(states["freeWalk"]);
		}
	}

	protected virtual void resetAnimationSpeed()
	{
		// A random rate of 0.5–1.5 applies only without an environment; otherwise the
		// environment's motion speed replaces it.
		float rate = 1f + UnityEngine.Random.Range(-0.5f, 0.5f);
		if (iZombieEnvironment != null)
		{
			rate = iZombieEnvironment.zombieMotionSpeed;
		}

		Debug.Log("rate:" + rate);

		foreach (AnimationState curState in animation)
		{
			curState.speed = 1.0f * rate;
		}

		// Idle runs slower than the rest; e.g. rate 1.2 gives 1.2 for all clips but 0.72 for idle.
		animation["idle"].speed = 0.6f * rate;
	}

	void Update()
	{

		if (Time.timeSinceLevelLoad > 1)
		{
			// Falls back to idle whenever the target is lost, unless the zombie is already idle or
			// dying.
			if(GetTargetObject() == null && stateMachine.currentState != states["idle"] && stateMachine.currentState != states["die"])
			{
				stateMachine.changeToNextState(states["idle"]);
			}

			this.stateMachine.FSMUpdate();

			if(this.freeRate > 0)
			{
				// Assigning through the setter lets the not-free callback fire when the countdown
				// crosses zero.
				this.freeRate -= Time.deltaTime;
			}

			// The integer Range(1,100) returns 1 to 99, so only 1 passes, about once in 99 frames.
			if (UnityEngine.Random.Range(1, 100) < 2 && hp > 0 && iZombieEnvironment.canAtmSound())
			{
				if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
				{
					AudioSource.PlayClipAtPoint(Resources.Load("audio/atm" + UnityEngine.Random.Range(1, 4), typeof(AudioClip)) as AudioClip, iZombieEnvironment.position - (iZombieEnvironment.position - this.transform.position) * 1 / 5);
				}
			}
		}
	}

	public float getDistance()
	{
		if (GetTargetObject() != null)
		{
			return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
		}
		// This sentinel distance is larger than any practical attackRange, so a zombie without a
		// target never counts as in range.
		return 100000;
	}

	public virtual void OnHeadAttacked(float damage)
	{
		// Head damage counts double toward both hp and the hit-reaction accumulation.
		this.OnGetDamage(damage * 2);
		if (hp > 0)
		{
			if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate)
			{
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0;
			}
			this.iStoryController.addHeadShot(0);
		}
		else if (stateMachine.currentState != states["die"])
		{
			stateMachine.changeToNextState(states["die"]);
			Debug.Log ("LLLLLLLLLL");
			// The headshot reward is half of gold times goldRate, truncated; e.g. gold 10 and rate
			// 1 give 5. A non-lethal headshot reports 0.
			this.iStoryController.addHeadShot((int)(0.5f * this.gold * this.iStoryController.goldRate()));
		}

	}

	public virtual void OnBodyAttacked(float damage)
	{
		Debug.Log ("BBBBBBBBBBBBBBBBBBBBB");
		this.OnGetDamage(damage);
		if (hp > 0)
		{
			if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate)
			{
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0;
			}
		}
		else if (stateMachine.currentState != states["die"])
		{
			stateMachine.changeToNextState(states["die"]);
		}

	}

	public virtual void OnExplode(float damage)
	{
		this.OnGetDamage(damage);
		if (hp > 0)
		{
			// Explosions check only the time gap, not accumulated damage.
			if (Time.time - lastHitTime > freeHitTime)
			{
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
			}
		}
		else if (stateMachine.currentState != states["die"])
		{
			stateMachine.changeToNextState(states["die"]);
			// Only explosion kills record this daily task here; the burn coroutine records the
			// same one.
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
		}
	}

	public virtual void OnGetDamage(float damage)
	{
		this.hp -= damage;
		this.accumulationDamage += damage;
		// Any damage ends the free state through the setter.
		if(this.freeRate > 0)
		{
			this.freeRate = 0;
		}
	}



	public float getSpeed()
	{
		return this.speed + UnityEngine.Random.Range(0.1f, 0.5f);
	}

	public float getFollowTargetDistance()
	{
		if (followTarget != null)
		{
			return Vector3.Distance(zombieObject.transform.position, followTarget.position);
		}
		return 100000;
	}

	public GameObject GetTargetObject()
	{

		// No target while the current story object's SFSM_Sniper_Zombie reports isOver, or while
		// there is no story object and the controller itself is over.
		if (this.iStoryController != null && this.iStoryController.currentStoryGameObject != null)
		{
			if(this.iStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver == true)
			{
				return null;
			}
		}
		if (this.iStoryController != null && iStoryController.currentStoryGameObject == null && iStoryController.isOver == true)
		{
			return null;
		}
		// The environment's attract target takes precedence over followTarget.
		if (iZombieEnvironment.zombieAttractTarget == null)
		{
			if (followTarget != null)
			{
				return followTarget.gameObject;
			}
			return null;
		}
		return iZombieEnvironment.zombieAttractTarget.gameObject;
	}

	public void OnUpdateZombieTarget()
	{
	}

	public virtual void OnDestroy()
	{

	}

	public AnimationState getAnimation(string animName)
	{
		return animation[animName];
	}

	public void playAnimation(string animName)
	{
		animation.CrossFade(animName);
	}

	public void playAnimationWithClipRate(string animName, float rate)
	{
		// normalizedTime is a 0–1 fraction of the clip, so the crossfade starts part way in.
		animation[animName].normalizedTime = rate;
		animation.CrossFade(animName);
	}

	public void PlayAnimationNow(string animName)
	{
		// Play switches at once, where the other helpers blend with CrossFade.
		animation.Play(animName);
	}

	public void resetPlayingAnimationSpeed()
	{
		resetAnimationSpeed();
	}

	/// <summary>
	/// The result depends only on hp and on distance against attackRange, and it needs a non-null
	/// target.
	/// </summary>
	public virtual bool canMeleeAttack()
	{
		float d = this.getDistance();
		Vector3 forward = this.GetTargetObject().transform.position - this.transform.position;
		forward.y = 0.0f;
		Quaternion targetRotation = Quaternion.LookRotation(forward);
		float angular = Quaternion.Angle(targetRotation, transform.rotation);

		if (hp > 0 && d < attackRange)
		{
			return true;
		}
		return false;
	}

	public virtual bool InMeleeAttackRange()
	{
		float d = this.getDistance();
		this.debugDistance = d;
		if (hp > 0 && d < attackRange)
		{
			debugInfo = 1;
			return true;
		}

		debugInfo = 2;
		return false;
	}

	/// <summary>
	/// Works in the horizontal plane: y is zeroed, so height differences do not count, and it
	/// passes when facing is within 10 degrees of the target.
	/// </summary>
	public virtual bool InMeleeAttackAngular()
	{
		Vector3 forward = this.GetTargetObject().transform.position - this.transform.position;
		forward.y = 0.0f;
		Quaternion targetRotation = Quaternion.LookRotation(forward);
		float angular = Quaternion.Angle(targetRotation, transform.rotation);
		this.debugAngular = angular;
		if (angular < 10 || angular > 350)
		{

			debugInfo = 3;
			return true;
		}

		debugInfo = 4;
		return false;
	}

	public float getAnimationTime(string animName)
	{
		// Real playback seconds; e.g. a 2-second clip at speed 0.5 lasts 4 seconds.
		return animation[animName].length / animation[animName].speed;
	}

	/// <summary>
	/// Reports kills and cash, disables the agent and the head and body colliders so later shots
	/// miss, and swaps each renderer to the dissolve shader so fadeBody can fade it.
	/// </summary>
	public virtual void OnZombieDie()
	{
		Debug.Log("OnZombieDie");
		if (iZombieEnvironment != null)
		{
			this.iZombieEnvironment.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			this.iZombieEnvironment.updateZombieTargetHandle -= this.OnUpdateZombieTarget;
		}
		if (dieAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
				AudioSource.PlayClipAtPoint(dieAudio, iZombieEnvironment.position - (iZombieEnvironment.position - this.transform.position) * 1 / 5, 1.0f);
		}

		if (storyGameObject != null)
		{
			storyGameObject.SendMessage("addKills", this.exp);
			// Cash is gold scaled by the story controller's goldRate.
			storyGameObject.SendMessage("addCash", (this.gold * iStoryController.goldRate()));
		}

		if (agent != null)
		{
			agent.enabled = false;
		}

		if (zombieHead != null)
		{
			Collider cc = zombieHead.gameObject.GetComponent<Collider>();
			if (cc != null)
			{
				cc.enabled = false;
			}
		}

		if (zombieBody != null)
		{
			Collider cc = zombieBody.gameObject.GetComponent<Collider>();
			if (cc != null)
			{
				cc.enabled = false;
			}
		}
		foreach (var ren in mRenderers)
		{
			ren.material.shader = this.shaderDissolve;
			ren.material.SetTexture("_DissolveSrc", Resources.Load("Shaders/Clouds") as Texture);
		}
	}

	public virtual void fadeBody(float m_fTime)
	{
		foreach (var ren in mRenderers)
		{
			ren.material.SetFloat("_Amount", m_fTime);
		}
	}

	/// <summary>
	/// Called by the die state once the fade passes 1.
	/// </summary>
	public virtual void destroy()
	{
		this.iZombieEnvironment.updateZombieTargetHandle -= this.OnUpdateZombieTarget;
		Destroy(this.gameObject);
	}

	public AudioClip attackAudio;
	public AudioClip dieAudio;

	public virtual void attackTarget(AttackDirection attackDirection)
	{
		if (attackAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint(attackAudio, iZombieEnvironment.position - (iZombieEnvironment.position - this.transform.position) * 1 / 5 );
		}
		// The attack sound plays regardless of hp, but damage is sent only while alive.
		if(hp > 0)
		{
			if (attackDirection == AttackDirection.unknow) {
				GetTargetObject().gameObject.SendMessage ("ApplyDamage", new Damage (attackPoint, this));
			} else if (attackDirection == AttackDirection.left) {
				GetTargetObject().gameObject.SendMessage ("ApplyDamageFromLeft", new Damage (attackPoint, this));
			} else if (attackDirection == AttackDirection.right) {
				GetTargetObject ().gameObject.SendMessage ("ApplyDamageFromRight", new Damage (attackPoint, this));
			}
		}
	}


	private void OnDrawGizmos()
	{

	}

	/// <summary>
	/// State for the burn-over-time effect: ticks left, damage per tick, the looping sound object
	/// and the fire effect.
	/// </summary>
	private int restBurnTime;
	private float burnDamagePerSec;
	private AudioSource burnAudioSource;
	public GameObject fireObject;
	/// <summary>
	/// A new burn replaces any running one. The string-based StopCoroutine matches only the
	/// string-based StartCoroutine below, so both must keep using the name. The damage is spread
	/// over 4 ticks, e.g. 20 becomes 5 per tick. The effect needs both zombieHead and zombieBody.
	/// </summary>
	public void GotBurned(int damage)
	{
		this.StopCoroutine("calDotDamage");
		this.restBurnTime = 4;
		this.burnDamagePerSec = (float)damage / this.restBurnTime;
		
		if (this.burnAudioSource != null)
		{
			DestroyImmediate(this.burnAudioSource.gameObject);
		}
		{
			if (iZombieEnvironment.canGetBurnSound())
			{
				GameObject audioObject = new GameObject("burnAudioSource");
				// Puts the loop halfway between the player and the zombie.
				audioObject.transform.position = iZombieEnvironment.position + (this.transform.position - iZombieEnvironment.position) / 2;
				this.burnAudioSource = audioObject.AddComponent<AudioSource>();
				this.burnAudioSource.loop = true;
				this.burnAudioSource.clip = Resources.Load("audio/burn", typeof(AudioClip)) as AudioClip;
				if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
				{
					this.burnAudioSource.Play();
				}

			}

		}

		
		if (fireObject != null)
		{
			GameObject.Destroy(fireObject);
		}
		fireObject = Instantiate(Resources.Load("Prefabs/buff_fire")) as GameObject;
		
		Vector3 headPos = this.zombieHead.transform.position;
		Vector3 bodyPos = this.zombieBody.transform.position;
		fireObject.transform.localScale = new Vector3(1, 1, 1);


		// Parents the fire to the body's first child when there is one, so it follows that
		// transform; it is then placed midway between head and body.
		if (zombieBody.transform.childCount > 0)
		{
			fireObject.transform.parent = zombieBody.transform.GetChild(0);
		}
		else
		{
			fireObject.transform.parent = zombieBody.transform;
		}
		fireObject.transform.position = Vector3.Lerp(headPos, bodyPos, 0.5f);
		
		this.StartCoroutine("calDotDamage");
	}
	/// <summary>
	/// Ticks at once and then every second, 4 ticks in all, at seconds 0 to 3. It lowers hp
	/// directly, so burn damage skips the accumulation, the freeRate reset and hit reactions.
	/// </summary>
	IEnumerator calDotDamage()
	{
		while(true){
			this.restBurnTime -= 1;
			this.hp -= this.burnDamagePerSec;
			
			if (this.hp <= 0 && stateMachine.currentState != states["die"])
			{
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
				//die
				stateMachine.changeToNextState(states["die"]);
				break;
			}
			if (this.restBurnTime <= 0)
			{
				break;
			}
			yield return new WaitForSeconds(1);
		}
		if (this.fireObject != null)
		{
			// After burning, the fire keeps emitting for one second, stops emitting, and is
			// destroyed 2 seconds later.
			yield return new WaitForSeconds(1);
			this.fireObject.GetComponent<ParticleSystem>().enableEmission = false;
			GameObject.Destroy(this.fireObject, 2);
		}

		if (this.burnAudioSource != null)
		{
			// Fades the loop to volume 0 over 2 seconds, with pitch 1, and removes it at the same
			// time.
			iTween.AudioTo(this.burnAudioSource.gameObject, 0.0f, 1, 2);
			GameObject.Destroy(this.burnAudioSource.gameObject, 2);
		}
	}


	public Vector3 bodyPosition()
	{
		if (zombieBody != null && zombieHead != null)
		{
			// The midpoint between head and body; without both, the root position.
			return (zombieBody.transform.position + zombieHead.transform.position) / 2;
		}

		return this.transform.position;
	}
}
