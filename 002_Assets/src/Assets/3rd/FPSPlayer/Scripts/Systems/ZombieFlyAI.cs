/*
 * Drives a flying enemy that flies straight ahead, then steers toward a target point, attacks
 * within range, reacts to hits and dissolves after death. Update runs a small state machine over
 * State (unknow, Idle, Move, Dead), and Action (none, attack, hit) decides whether movement and
 * animation changes may happen. The coroutines attackAction, hitAction and BodyDispear set and
 * clear that action over time. The target is the player-tagged object, or PlayerPropsManager's
 * attract target while the zombie is not already within melee range of the player. Manager events
 * rescale animation speed and re-aim the zombie, and OnDestroy unsubscribes them.
 */
using UnityEngine;
using System.Collections;

public class ZombieFlyAI : MonoBehaviour
{
	public Renderer mRenderer;
	Shader shaderDissolve;
	/// <summary>
	/// Dissolve progress from 0 to 1, advanced by Update at m_fDestruktionSpeed per second once
	/// startDissolve is set; at 0.5 it reaches 1 after 2 seconds and the object is destroyed.
	/// </summary>
	float m_fTime = 0;
	private float m_fDestruktionSpeed = 0.5f;
	private bool startDissolve = false;
	public bool isInitiative = true;
	public float angularSpeed = 1f;
	public bool isRandomMoveMode = true;
	public bool hasCrawl = true;
	public float hp = 100.0f;                          //personal hp
	public float attackPoint = 1.0f;
	public string enemyTag = "Player";
	/// <summary>
	/// At or below zero the zombie leaves Idle at once; above zero it waits until the target is
	/// closer than this.
	/// </summary>
	public float sightDistance = -1f;
	public float meleeAttackRange = 2.0f;		//number: it's mean attack distance  <0 no attack    2.0
	/// <summary>
	/// Attack range used instead of meleeAttackRange while chasing an attract target (see
	/// GetMeleeAttackRange).
	/// </summary>
	public float meleeAttackFollowRange = 1.0f;
	/// <summary>
	/// Start adds a random 0.5 to 1.5, so the default 0.5 becomes 1.0 to 2.0 seconds per zombie.
	/// </summary>
	public float attackReloadTime = 0.5f;		// the time of attack interval   0.5
	public float attackPrepareTime = 0.5f;	//0.7
	public GameObject zombieObject;  //Game object of zombie

	/// <summary>
	/// Remaining distance to fly along the current facing before steering starts; Update subtracts
	/// each frame's travel from it.
	/// </summary>
	public float straightFlyDistance = 2f;

	private string currentAnimationName;
	ZombieBody zombieBody;
	/// <summary>
	/// Snapshot of the target position taken in initZombieTarget or OnUpdateZombieTarget; it does
	/// not follow a moving target between those calls.
	/// </summary>
	Vector3 target;
	float lastModifiedTargetTime;//Time difference between the time and the last update the target position of pursuit
	PlayerPropsManager playerPropsManager;
	private Vector3 attackPositionOffset;

	public State state;
	public Action action = Action.none;
	Animation animation;
	Transform followTarget;

	public bool isLive = true;

	public ZombieSort zombieSort = ZombieSort.FemaleZombie;//僵尸体形
	public enum ZombieSort{
		FemaleZombie,
		MaleZombie,
		nan_jiangshi,
		nv_jiangshi,
		crawl_jiangshi,
		remote_jiangshi,
		fly_jiangshi
	};

	/// <summary>
	/// Order matters: the manager is found before resetSpeed reads its speed, animation is fetched
	/// before resetSpeed iterates it, and followTarget is set before initZombieTarget, because
	/// GetTargetObject falls back to it.
	/// </summary>
	void Start () {
		shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		if(zombieObject == null){
			zombieObject = gameObject;       //Assign value to zombieObject
		}
		Debug.Log("init zombieObject:"+zombieObject+" "+gameObject);
		
		// Found by exact object name; if it is missing, the event subscriptions and the enemyTag
		// override are skipped.
		GameObject playerObject = GameObject.Find ("!!!FPS Player Main");
		if(playerObject != null){
			playerPropsManager = playerObject.GetComponent<PlayerPropsManager>();
			playerPropsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;  //Update with action
			playerPropsManager.updateZombieTargetHandle += OnUpdateZombieTarget;             //Join corpse attraction to the method pool
			enemyTag = playerPropsManager.enemyTag;
		}
		animation = zombieObject.GetComponent<Animation>();
		resetSpeed();
		playAnimation(getAnimationName(state));
		followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;

		isLive = true;

		zombieBody = GetComponentInChildren<ZombieBody>();
		
		lastModifiedTargetTime = 0.0f;
		initZombieTarget();
		
		attackReloadTime  += Random.Range(0.5f,1.5f);


		// Starting on an attract target raises turning to 1000 degrees per second so the zombie
		// swings toward it almost immediately.
		if(isZombieAttractTarget()){
			angularSpeed = 1000f;
		}
	}
		
	//Resume the last playing animation 
	void resetPlayingAnimationSpeed(){
		if(state != State.Dead){         //dead status is not the resume status
			state = State.unknow;            //Maybe modify speed
			currentAnimationName = null;
		}
	}

	/// <summary>
	/// Uses a random 0.8 to 1.2 only when there is no manager, otherwise the manager's
	/// zombieMotionSpeed; with speed 1, hit plays at 0.6 and walk at 1.6.
	/// </summary>
	void resetSpeed(){
		float aniSpeed = 1.0f + Random.Range(-0.2f, 0.2f);
		if(playerPropsManager != null){
			aniSpeed = playerPropsManager.zombieMotionSpeed;
		}

		foreach(AnimationState aniState in animation){
			aniState.speed = 1 * aniSpeed;
		}
		animateWithName("hit").speed = 0.6f * aniSpeed;
		animateWithName("walk").speed = 1.6f * aniSpeed;
	}

	void Update () {

		// Turning unknow into Idle first lets the sight check below run in the same frame.
		if(state == State.unknow){
			state = State.Idle;
		}
		
		//check if attack target
		if(state == State.Idle){
			bool isAttackTarget = false;
			if(sightDistance > 0){
				float dis = getDistance();
				if(dis < sightDistance){
					isAttackTarget = true;
				}
			}else{
				isAttackTarget = true;
			}
			
			if(isAttackTarget == true){
				state = State.Move;
			}
		}
		
		//update target
		if(state ==State.Move){
			float dis = getDistance();

			Vector3 direction = GetTargetObject().transform.position - transform.position;
			direction.y = 0;
			Quaternion quaterAim = Quaternion.LookRotation(direction);                 // orientation
			float dirAngle = Quaternion.Angle(quaterAim, transform.rotation);          // angle of view and Zombie oriented as

			// A new attack starts only when no action is running, so one attackAction runs at a
			// time.
			if(hp > 0 && dis < GetMeleeAttackRange() && action == Action.none){
				action = Action.attack;
				StartCoroutine("attackAction");
			}

			if(followTarget == null || followTarget.transform == null){
				state = State.Idle;
			}
		}
		
		//play dead
		if(hp <= 0f && state != State.Dead){
			Debug.Log("Get into Dead:"+Time.frameCount);
			state = State.Dead;
			isLive = false;
			StartCoroutine("BodyDispear");
		}
		
		//reset action
		if(state != getAnimationState(currentAnimationName)){
			// Dead bypasses the action guard so "die" starts even in the middle of an attack or
			// hit.
			if(action == Action.none || state == State.Dead){     //play action corp
				if(state == State.Dead){
					Debug.Log("fly zombie is playing dead:"+GetInstanceID());
				}
				playAnimation(getAnimationName(state));
			}
		}
		
		//check corpse dispear
		if(startDissolve){
			m_fTime += Time.deltaTime * m_fDestruktionSpeed;
			if(m_fTime >= 1f){
				Destroy(gameObject);
			}else{
				Debug.Log("startDissolve:"+m_fTime);
				mRenderer.material.SetFloat("_Amount", m_fTime);
			}
		}

		// Movement happens only in Move with no action, so the zombie holds position while
		// attacking or being hit.
		if(state == State.Move && action == Action.none) {
			float playerPropsManagerSpeed = 1;
			if(playerPropsManager != null){
				playerPropsManagerSpeed = playerPropsManager.zombieMotionSpeed;
			}
			if (straightFlyDistance > 0) {
				// Speed is 0.9 × 5 = 4.5 units per second times the manager speed; at 60 fps and
				// speed 1 that is 0.075 per frame, so a straightFlyDistance of 2 lasts about 27
				// frames.
				float dtDistance = Time.deltaTime * getSpeed () * 5f * playerPropsManagerSpeed;
				gameObject.transform.position = gameObject.transform.position + (transform.rotation * new Vector3(0, 0, dtDistance));              //direct flight
				straightFlyDistance -= dtDistance;
			}else{
				gameObject.transform.position = gameObject.transform.position + (transform.rotation * new Vector3(0, 0, Time.deltaTime * getSpeed () * 5f * playerPropsManagerSpeed));              //flight
				Quaternion destAngle = Quaternion.FromToRotation (new Vector3 (0, 0, 1), -transform.position + target + attackPositionOffset);        //target angle
				destAngle.eulerAngles = new Vector3 (destAngle.eulerAngles.x, destAngle.eulerAngles.y, 0);
				Quaternion offsetAngle = Quaternion.RotateTowards (gameObject.transform.rotation, destAngle, Time.deltaTime * angularSpeed);    //slow rotation to target angle
				gameObject.transform.rotation = offsetAngle;                //rotation value
			}
		}
	}

	/// <summary>
	/// Uses meleeAttackRange rather than GetMeleeAttackRange and delivers damage by sending
	/// "ApplyDamage" with a Damage object to the current target.
	/// </summary>
	public void attackTarget(ZombieAIV2.AttackDirection attackDirection){
		if (getDistance () < meleeAttackRange && hp > 0) {
			GetTargetObject ().gameObject.SendMessage ("ApplyDamage", new Damage (attackPoint, this));
		}
	}
	
	/// <summary>
	/// Sequence: wait attackPrepareTime, play "attack", wait its real duration, crossfade to idle,
	/// wait attackReloadTime, then clear the action so Update may move or attack again.
	/// </summary>
	IEnumerator attackAction(){//Normal Attack
		action = Action.attack;
		
		string animationName = null;
		animationName = "attack";

		yield return new WaitForSeconds(attackPrepareTime);
		if(animationName != null) {
			resetSpeed();
			animation.Play(animationName);
		} 
		else { 
			Debug.Log("Loss attackAction anime"); 
		}
		
		// getAnimationTime returns 0 when no clip has this name, which skips the wait.
		yield return new WaitForSeconds(getAnimationTime(animationName));
		playAnimation("idle");
		
		yield return new WaitForSeconds(attackReloadTime);
		
		action = Action.none;
	}
	
	/// <summary>
	/// Clearing currentAnimationName makes Update replay the state's clip once the action returns
	/// to none; because hit runs at 0.6 times speed, it lasts longer than its clip length.
	/// </summary>
	IEnumerator hitAction(string name){
		action = Action.hit;
		currentAnimationName = null;
		resetSpeed();
		animation.Play(name);
		yield return new WaitForSeconds(getAnimationTime(name));	
		
		action = Action.none;
	}

	/// <summary>
	/// Reached through SendMessage, for example from ZombieBody.ApplyDamage. A non-lethal hit
	/// cancels every running coroutine, including a pending attack, and starts hitAction. Further
	/// hits during a hit only lower hp, and dead zombies ignore damage.
	/// </summary>
	public virtual void OnBodyAttacked(float damage){
		if(state != State.Dead){
			hp -= damage;
			if(hp > 0f && action != Action.hit){
				StopAllCoroutines();
				action = Action.hit;
				StartCoroutine(hitAction("hit"));
			}
		}
	}

	//Returns the distance between Zombie and Player
	float getDistance(){
		// Measures to GetTargetObject, so it is the attract target's distance when one is being
		// chased.
		return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
	}

	float getFollowTargetDistance(){
		return Vector3.Distance(zombieObject.transform.position, followTarget.position);
	}

	//Return speed
	float getSpeed(){
		return 0.9f;    
	}

	string getAnimationName(State state){
		if(state == State.Idle){
			return "idle";
		}else if(state == State.Move){
			return "walk";
		}else if(state == State.Dead){
			return "die";
		}
		return null;
	}
	
	State getAnimationState(string animationName){
		if(animationName == null){
			return State.unknow;
		}
		if(animationName.Equals("shamble") || animationName.Equals("walk") || animationName.Equals("run")){
			return State.Move;
		}else if(animationName.Equals("idle")){
			return State.Idle;
		}else if(animationName.Equals("fallBack") || animationName.Equals("die")){
			return State.Dead;
		}
		return State.unknow;
	}

	void playAnimation(string name){
		resetSpeed();
		currentAnimationName = name;
		animation.CrossFade(name);
	}

	void playQueuedAnimation(string name){
		resetSpeed();
		currentAnimationName = name;
		
		animation.PlayQueued(name); 
	}

	/// <summary>
	/// True when any enabled clip that neither loops nor ping-pongs has not yet reached its length.
	/// </summary>
	bool isOnceAnimationPlaying(){
		foreach(AnimationState aniState in animation){
			if(aniState.enabled == true){
				if( aniState.wrapMode != WrapMode.Loop && 
				    aniState.wrapMode != WrapMode.PingPong &&
				    aniState.time < aniState.length){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Length divided by speed gives real seconds; for example, a 1.2 s clip at speed 0.6 takes 2
	/// s.
	/// </summary>
	float getAnimationTime(string name){
		foreach(AnimationState aniState in animation){
			if(aniState.name == name){
				return aniState.length / aniState.speed;
			}
		}
		return 0;
	}

	/// <summary>
	/// The rigidbody lets the body fall; after one second the material switches to the dissolve
	/// shader and Update starts advancing _Amount.
	/// </summary>
	IEnumerator BodyDispear()                  //corpse disappear
	{
		Rigidbody r = gameObject.AddComponent<Rigidbody>();     //Increase the quality of the body to avoid model worn phenomenon
		r.freezeRotation = true;
		
		yield return new WaitForSeconds(1.0f);       //Wait 1 seconds
		startDissolve = true;
		mRenderer.material.shader = shaderDissolve;
		
		mRenderer.material.SetTexture("_DissolveSrc",Resources.Load("Shaders/Clouds") as Texture);  //Texture corpse disappear shader
	}

	AnimationState animateWithName(string name){
		foreach(AnimationState aniState in animation){
			if(aniState.name == name){
				return aniState;
			}
		}
		return null;
	}
	
#region zombieAttractMethod
	/// <summary>
	/// The player stays the target while the zombie is within meleeAttackRange of it, even if an
	/// attract target exists; GetMeleeAttackRange and isZombieAttractTarget use the same rule.
	/// </summary>
	GameObject GetTargetObject(){//prior attack target is zombie attract target
		if(playerPropsManager.zombieAttractTarget == null){
			return followTarget.gameObject;
		}else{
			if(getFollowTargetDistance() < meleeAttackRange){//approach old target
				return followTarget.gameObject;
			}else{
				return playerPropsManager.zombieAttractTarget.gameObject;
			}
		}
	}

	float GetMeleeAttackRange(){
		if(playerPropsManager.zombieAttractTarget == null){
			return meleeAttackRange;
		}else{
			if(getFollowTargetDistance() < meleeAttackRange){//approach old target
				return meleeAttackRange;
			}else{
				return meleeAttackFollowRange;
			}
		}
	}

	bool isZombieAttractTarget(){
		if(playerPropsManager.zombieAttractTarget == null){
			return false;
		}else{
			if(getFollowTargetDistance() < meleeAttackRange){//approach old target
				return false;
			}else{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Resets action to none without stopping coroutines, snapshots the target position and rerolls
	/// the aim offset.
	/// </summary>
	public void initZombieTarget(){
		if(gameObject != null){
			action = Action.none;
		}
		target = GetTargetObject().transform.position;
		float offsetX = Random.Range(-0.5f, 0.5f);
		float offsetZ = Random.Range(-0.5f, 0.5f);
		// The second random value goes into y, so the offset lies in the target's local x-y plane,
		// up to 0.5 on each axis, before rotation.
		attackPositionOffset = new Vector3(offsetX, offsetZ, 0);
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
	}

	public void OnUpdateZombieTarget(){
		if(gameObject != null){
			action = Action.none;
		}
		target = GetTargetObject().transform.position;
		float offsetX = Random.Range(-0.5f, 0.5f);
		float offsetZ = Random.Range(-0.5f, 0.5f);
		attackPositionOffset = new Vector3(offsetX, offsetZ, 0);
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
		
		// Unlike initZombieTarget, this always raises turning to 1000 degrees per second so every
		// subscribed zombie turns quickly toward the new target.
		angularSpeed = 1000f;
	}
	
	/// <summary>
	/// Unsubscribing keeps the manager's events from calling into a destroyed zombie.
	/// </summary>
	public void OnDestroy(){
		if(playerPropsManager != null){
			playerPropsManager.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}
	}
#endregion

	/// <summary>
	/// These collision callbacks only log.
	/// </summary>
	void OnTriggerEnter(Collider c){
		Debug.Log("OnTriggerEnter");
	}
	void OnCollisionEnter(Collision c){
		Debug.Log("OnCollisionEnter");
	}
	void OnControllerColliderHit(ControllerColliderHit c){
		Debug.Log("OnControllerColliderHit");
	}

	public enum State{
		unknow = -1,
		Idle = 0,               //There is no current target state
		Move = 1,// Or pursuit of a target state
		Dead = 2                //Dead state
	};
	
	public enum Action{
		none = 0,
		attack = 1,
		hit = 2
	};
}
