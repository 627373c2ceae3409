/*
 * Self-contained zombie controller that moves with a NavMeshAgent, plays legacy Animation clips,
 * and attacks, reacts to hits and dissolves away on death. Update runs the unknow → Idle → Move →
 * Dead state machine. Attacks and hit reactions run as coroutines that set action, and Update only
 * re-drives animation and movement while action is none. Which clip is playing is tracked in
 * currentAnimationName: whenever the state implied by that name differs from state, Update replays
 * the state's clip, so clearing the name forces a replay. The agent and the NavMeshObstacle are
 * switched so that only one is enabled at a time: the agent while moving, the obstacle while
 * attacking. The props manager's handles are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieAIV2 : MonoBehaviour 
{
    public Renderer[] mRenderers;
	
	private Shader shaderDissolve;
	private float m_fDestruktionSpeed = 0.5f;
	private float m_fTime;
	
	private bool startDissolve;




	public bool isInitiative = true; 
    public enum State{
        unknow=-1,
       
        Idle, 
        Move, 
        Dead
    }
    public enum Action{
        none,
        attack,
        hit
    }

    public GameObject zombieObject;
    
    public enum AttackDirection{
        unknow, 
        left,
        right
    }
    
    
    public enum ZombieSort{
        FemaleZombie, 
        MaleZombie,
		nan_jiangshi,
		nv_jiangshi,
		crawl_jiangshi,
		remote_jiangshi,
		dog_jiangshi
    }


    public enum MoveMode{
        shamble,
        walk,
        run
    }

    [HideInInspector]
    public Dictionary<MoveMode, float> speedDic = new Dictionary<MoveMode, float>{ {MoveMode.shamble, 0.9f }, {MoveMode.walk, 1.2f}, { MoveMode.run, 4 } };
    public float angularSpeed = 360;
    public MoveMode moveMode = MoveMode.walk;
    public bool isRandomMoveMode = true;
    public bool hasCrawl = true;
    

    public float hp = 100;
    public float attackPoint = 1;
    public string enemyTag = "Player";
    
    public float sightDistance = -1;
    public float meleeAttackRange = 2f;
    
    public float attackReloadTime = 0.5f;
    public float attackPrepareTime = 0.5f;

    public Transform throwTransform;
    public GameObject throwObject;
    public ZombieSort zombieSort;

    private NavMeshAgent agent;
    private NavMeshObstacle obstacle;
    private string currentAnimationName;
    
    
    public bool isLive = true;

    private ZombieHead zombieHead;
    private ZombieBody zombieBody;

    private Vector3 target;
    private float lastModifiedTargetTime = 0;
    
    private PlayerPropsManager playerPropsManager;
    private StoryController storyController;
    private GameObject storyGameObject;
    
    public State state;
    public Action action;
    
    private Animation animation;

    private Transform followTarget;
    
    
    
    // Use this for initialization
    void Start () {

        shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");


        obstacle = gameObject.GetComponent<NavMeshObstacle>();


        GameObject fpsPlayer = GameObject.Find("!!!FPS Player Main");
        if(fpsPlayer != null ){
            PlayerPropsManager propsManager = fpsPlayer.GetComponent<PlayerPropsManager>();
            playerPropsManager = propsManager;

            propsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
            propsManager.updateZombieTargetHandle += OnUpdateZombieTarget;

            enemyTag = propsManager.enemyTag;

            storyController = GameObject.Find("StoryController").GetComponent<StoryController>();
            storyGameObject = storyController.currentStoryGameObject;
        }
        
        int level = GameSetting.GetInstance().playerConfiguration.GetLevel();
        hp += level*2;
        attackPoint += level/4;
        
        if(obstacle != null ){
            // The obstacle starts off because the agent does the moving; it is turned on only
            // while attacking.
            obstacle.enabled = false;
        }
        

        if(zombieObject == null ){
            zombieObject = gameObject;
        }

        Debug.Log("init zombieObject:"+ zombieObject+" "+ gameObject);
        
        animation = zombieObject.GetComponent<Animation>();
        
        resetSpeed();
        // state defaults to Idle (value 0) unless set in the inspector, so this normally starts
        // the "idle" clip.
        playAnimation(getAnimationName(state));
        
        
        
        agent = zombieObject.GetComponent<NavMeshAgent>();
        if (agent ==null) {
            agent = zombieObject.AddComponent<NavMeshAgent>();
        }
        
        agent.ActivateCurrentOffMeshLink (true);
        // enemyTag may already have been replaced by the props manager's tag, so the lookup comes
        // after that.
        followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
        
        

        

        if (isRandomMoveMode) {
            // The integer Random.Range excludes its upper bound, so this picks only shamble or
            // walk, never run.
            moveMode = (MoveMode)Random.Range(0, 2);
        }
        
        // Every sort except FemaleZombie and MaleZombie is forced to walk, which overrides the
        // random choice.
        if(zombieSort == ZombieSort.nv_jiangshi || 
			zombieSort == ZombieSort.nan_jiangshi || 
			zombieSort == ZombieSort.crawl_jiangshi|| 
			zombieSort == ZombieSort.remote_jiangshi|| 
			zombieSort == ZombieSort.dog_jiangshi){
            moveMode = MoveMode.walk;
        }
        
        isLive =  true;

        zombieHead = GetComponentInChildren<ZombieHead>();
        zombieBody = GetComponentInChildren<ZombieBody>();

        lastModifiedTargetTime = 0;
    }

    /// <summary>
    /// Clearing the clip name as well makes the sync check in Update replay a clip through
    /// playAnimation, which applies the new motion speed via resetSpeed.
    /// </summary>
    private void resetPlayingAnimationSpeed(){
        if(state != State.Dead ){
            state = State.unknow;
            currentAnimationName = null;
        }
    }
    
    /// <summary>
    /// Each clip gets the props manager's motion speed, and then some sorts get slower clips. For
    /// example, at speed 1.5 nv_jiangshi plays hit at 0.9 and idle at 0.45. The named clips must
    /// exist on the Animation, because animateWithName returns null when they don't.
    /// </summary>
    private void resetSpeed(){
        float speed = 1;
        if(playerPropsManager != null ){
            speed = playerPropsManager.zombieMotionSpeed;
        }
        
        foreach(AnimationState state in animation){
            state.speed = 1*speed;
        }
        
		if(zombieSort == ZombieSort.nv_jiangshi){
			animateWithName("hit").speed =  0.6f * speed;
			animateWithName("idle").speed =  0.3f * speed;
		}
		
		if(zombieSort == ZombieSort.crawl_jiangshi){
			animateWithName("hit1").speed =  0.6f * speed;
			animateWithName("hit2").speed =  0.6f * speed;
		}
    }
    
    void Update () {
        if(state == State.unknow){
            state = State.Idle;
        }

        if(state == State.Idle){
            bool isMove = false;
            // A non-positive sightDistance (the default is -1) means the zombie chases at once,
            // whatever the distance.
            if(sightDistance > 0 ){
                float distance = getDistance();
                if(distance < sightDistance ){
                    isMove = true;
                }
            }else{
                isMove = true;
            }
            if(isMove == true ){
					state = State.Move;
            }
        }
		
        // Falls back to Idle when there is no follow target.
        if(state == State.Move && (followTarget == null || followTarget.transform == null) ){
				state = State.Idle;
        }
        if(state == State.Move){
		
            float distance = getDistance();
            
			
            Vector3 dir = GetTargetObject().transform.position - transform.position;
            dir.y = 0;
            Quaternion lookRotation = Quaternion.LookRotation(dir);
            float angle = Quaternion.Angle(lookRotation, this.transform.rotation);
                    
            // An attack starts only when the zombie is alive, within melee range, not already
            // busy, and facing within 30 degrees of the target on the flattened horizontal plane.
            if(hp > 0 && distance < meleeAttackRange && action == Action.none &&
                angle < 30 ){
				// The agent stops and the obstacle takes over, so other agents path around the
				// attacking zombie.
				agent.enabled = false;
				if(obstacle != null ){
                    obstacle.enabled = true;
                }

                action = Action.attack;
                StartCoroutine("attackAction");
            }
        }
		


        // Checking against Dead runs the death block once. It disables navigation, reports a kill
        // and 100 cash to the story object, and starts the delayed dissolve.
        if(hp <= 0 && state != State.Dead ){

			Debug.Log("Get into Dead:"+Time.frameCount);


            state = State.Dead;
            isLive = false;
            
            if(obstacle != null ){
                obstacle.enabled = false;
            }
            
            agent.enabled = false;
            
            
            if(storyGameObject != null ){
                storyGameObject.SendMessage("addKills");
                
                storyGameObject.SendMessage("addCash",100);
            }
            
            
            StartCoroutine("BodyDispear");
        }

        // Resyncs the animation when the playing clip does not match the state, e.g. state Move
        // with "idle" left over from an attack replays the move-mode clip. Attacks and hits own
        // the animation until they finish, but death overrides them.
        if(state != getAnimationState(currentAnimationName)){
            if(action == Action.none || state == State.Dead ){
			
                string animationName = getAnimationName(state);
				
                playAnimation(animationName);

            }
        }


		if(startDissolve){	
			m_fTime += Time.deltaTime * m_fDestruktionSpeed;
			
		 	if (m_fTime >= 1){
				Destroy(gameObject);
		 	} else {
				// Every renderer in mRenderers gets the same dissolve amount; at 0.5 per second
				// the object is destroyed about two seconds after dissolving starts.
				foreach (Renderer render in mRenderers) {
					render.material.SetFloat("_Amount", m_fTime);
				}
			}

		}

        
        // Only a zombie that is moving and not busy drives the agent, and it re-enables the agent
        // and disables the obstacle first.
        if(state == State.Move && action == Action.none ){
            
            if(obstacle != null ){
                obstacle.enabled = false;
            }
            
            agent.enabled = true;
            
            
            float speed = 1;
            if(playerPropsManager != null ){
                speed = playerPropsManager.zombieMotionSpeed;
            }
            
            agent.speed = getSpeed()*speed;
            agent.angularSpeed = angularSpeed*speed;
            
            target = GetTargetObject().transform.position;
            // A random offset is added to the destination on the first moving frame and then on
            // frames more than 3 seconds after the last one; dog_jiangshi gets only the first. The
            // range grows with the square of the distance, e.g. 10 units away on x gives 100/25 =
            // ±4, and 5 units gives ±1. On other frames the exact target position is used.
            if(lastModifiedTargetTime == 0 || 
                (Time.time - lastModifiedTargetTime > 3 && zombieSort != ZombieSort.dog_jiangshi ) ){
                float dx = Mathf.Pow(agent.gameObject.transform.position.x - GetTargetObject().transform.position.x, 2)/25;
                float dz = Mathf.Pow(agent.gameObject.transform.position.z - GetTargetObject().transform.position.z, 2)/25;
                target.x +=  Random.Range(-dx,dx);
                target.z +=  Random.Range(-dz,dz);
                lastModifiedTargetTime = Time.time;
            }
            
            agent.SetDestination(target);
            
        }else{
            agent.speed = 0;
        }

    }
    
    
    /// <summary>
    /// Deals one attack. remote_jiangshi throws a projectile, and the other sorts hit the target
    /// only if it is still in melee range and the zombie is alive.
    /// </summary>
    public void attackTarget(AttackDirection attackDirection){
        if(zombieSort == ZombieSort.remote_jiangshi ){
            if(throwObject != null ){

            GameObject rocket = Instantiate(throwObject, throwTransform.position, Quaternion.identity) as GameObject;
                rocket.SetActive(true);

                // The thrown copy gets a fresh Rigidbody so the force below can launch it.
                Rigidbody r = rocket.AddComponent<Rigidbody>();
                

                Vector3 position = rocket.transform.position;

                // The point where the force is applied is jittered by up to one unit on x and z.
                position.z += Random.Range(-1f, 1f);
                position.x += Random.Range(-1f, 1f);

    
                float peakY = throwTransform.position.y + 2 + Random.Range(-1f, 1f); //抛物线最高点的高度
                float tx = GetTargetObject().transform.position.x + Random.Range(-0.25f, 0.25f);
                float ty = GetTargetObject().transform.position.y + 0.7f; //投掷目标位置调整
                float tz = GetTargetObject().transform.position.z + Random.Range(-0.25f, 0.25f);
                float sx = throwTransform.position.x; 
                float sy = throwTransform.position.y;     //投掷物初始位置
                float sz = throwTransform.position.z;
                // These are projectile formulas with gravity taken as 10: rising from sy to the
                // peak takes sqrt(0.2·(peakY−sy)) and falling to ty takes sqrt(0.2·(peakY−ty)).
                // The horizontal component is distance divided by their sum, and the vertical one
                // is sqrt(20·(peakY−sy)). All three are scaled by 100 and applied as a force.
                float vx = 100 * (tx - sx)/(Mathf.Sqrt((peakY-sy)*0.2f) + Mathf.Sqrt((peakY-ty)*0.2f)); //计算水平初速度
                float vy = 100 * Mathf.Sqrt(20*(peakY - sy));    //计算垂直速度
                float vz = 100 * (tz - sz)/(Mathf.Sqrt((peakY-sy)*0.2f) + Mathf.Sqrt((peakY-ty)*0.2f));
                r.AddForceAtPosition(new Vector3(vx, vy, vz), position);

            }else{
                Debug.LogError("throwObject Null");
            }
        }else{
            if(getDistance() < meleeAttackRange && hp > 0 ){
                if(attackDirection == AttackDirection.unknow ){
                    // The target receives a Damage message; left attacks send ApplyDamageFromRight
                    // and right attacks send ApplyDamageFromLeft.
                    GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
                }else if(attackDirection == AttackDirection.left ){
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromRight", new Damage(attackPoint, this));
                }else if(attackDirection == AttackDirection.right ){
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromLeft", new Damage(attackPoint, this));
                }
            }
        }
    }
    
    
    /// <summary>
    /// Attack sequence: choose a clip by sort, wait attackPrepareTime, crossfade it, wait its
    /// length divided by its speed, return to idle, and wait attackReloadTime. Only then is action
    /// set back to none. With the defaults and a 1.2 s clip at speed 1.5, that takes 0.5 + 0.8 +
    /// 0.5 = 1.8 s.
    /// </summary>
    private IEnumerator attackAction(){


        action = Action.attack;
        agent.speed = 0;
        string animationName = null;
        
		if(zombieSort == ZombieSort.FemaleZombie || 
			zombieSort == ZombieSort.MaleZombie|| 
			zombieSort == ZombieSort.crawl_jiangshi){
            // Picks attack1 or attack2 at random; the integer range yields 0 or 1.
            animationName = Random.Range(0, 2)==0?"attack1":"attack2";
        }
		
		
		if(zombieSort == ZombieSort.nv_jiangshi){
            animationName = "attack";
        }
		
		
		if(zombieSort == ZombieSort.nan_jiangshi){
            animationName = "attack";
        }

        if(zombieSort == ZombieSort.remote_jiangshi){
            animationName = "throw";
        }
		
		if(zombieSort == ZombieSort.dog_jiangshi){
			animationName = "attack";
		}
        
        yield return new WaitForSeconds(attackPrepareTime);
        
        
        if(animationName != null ){
            resetSpeed();
            animation.CrossFade(animationName);
        }else{
            Debug.Log("Loss attackAction anime");
        }
        
        
        // A null or missing clip name makes getAnimationTime return 0, so there is no wait.
        yield return new WaitForSeconds(getAnimationTime(animationName));
        
        
        // Recording "idle" as the current clip makes Update resync to the move clip once the
        // action ends.
        playAnimation("idle");
        
        
        yield return new WaitForSeconds(attackReloadTime);


        action = Action.none;

    }

    private IEnumerator hitAction(string name){
        action = Action.hit;

        // Clearing the clip name makes Update replay the state's clip after the hit ends.
        currentAnimationName = null;

        resetSpeed();
        animation.CrossFade(name);

        yield return new WaitForSeconds(getAnimationTime(name));

        action = Action.none;
    }

	
	
	

    /// <summary>
    /// Hits on a dead zombie are ignored. Otherwise hp drops; a zombie that survives and is not
    /// already reacting (dog_jiangshi never reacts) has its attack coroutine cancelled by
    /// StopAllCoroutines and then plays a hit clip chosen by its sort.
    /// </summary>
    public virtual void OnBodyAttacked(float damage){
        if(state == State.Dead ){
            return;
        }
        
        hp -= damage;
        
		if(hp > 0 && action != Action.hit && zombieSort != ZombieSort.dog_jiangshi){
            StopAllCoroutines();

            action = Action.hit;
		
            if(zombieSort == ZombieSort.FemaleZombie || 
				zombieSort == ZombieSort.MaleZombie|| 
				zombieSort == ZombieSort.crawl_jiangshi){

                StartCoroutine(hitAction("hit1"));
            }
            if(zombieSort == ZombieSort.nv_jiangshi || 
				zombieSort == ZombieSort.nan_jiangshi|| 
				zombieSort == ZombieSort.remote_jiangshi){
				
                StartCoroutine(hitAction("hit"));
            }

        }
    }

    public virtual void OnHeadAttacked(float damage){
        if(state == State.Dead ){
            return;
        }
        
        // Head hits count double, e.g. 30 damage becomes 60. A headshot is reported even when the
        // hit kills.
        hp -= damage*2;
        if(storyGameObject != null ){
            storyGameObject.SendMessage("addHeadShot");
        }
        
        if(hp > 0 && action != Action.hit && zombieSort != ZombieSort.dog_jiangshi  ){
            StopAllCoroutines();

            action = Action.hit;
            
            if(zombieSort == ZombieSort.FemaleZombie || 
				zombieSort == ZombieSort.MaleZombie|| 
				zombieSort == ZombieSort.crawl_jiangshi){
				
                StartCoroutine(hitAction("hit2"));
            }
            if(zombieSort == ZombieSort.nv_jiangshi || 
				zombieSort == ZombieSort.nan_jiangshi|| 
				zombieSort == ZombieSort.remote_jiangshi){
				
                StartCoroutine(hitAction("hit"));
            }

        }
    }
    
    
    
    /// <summary>
    /// Cancels whatever action flag is set, so the state machine resumes movement on the next
    /// Update.
    /// </summary>
    public void OnUpdateZombieTarget(){
        
        if(gameObject != null ){
            action = Action.none;
        }
    }
    
    
    private float getDistance(){
            return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
    }
    
    
    private float getFollowTargetDistance(){
        return Vector3.Distance(zombieObject.transform.position, followTarget.position);
    }
	
	
    
    private float getSpeed(){
		// dog_jiangshi always uses speed 3 and ignores moveMode.
		if(zombieSort == ZombieSort.dog_jiangshi ){
			return 3;
		}

        return speedDic[moveMode];
		
    }
    
    
    private string getAnimationName(State state){
        if(state == State.Idle ){
            return "idle";
        }else if(state == State.Move ){
            // Move clips are named after the move mode: "shamble", "walk" or "run".
            return moveMode.ToString ();
        }else if(state == State.Dead ){
            if(zombieSort == ZombieSort.FemaleZombie || 
				zombieSort == ZombieSort.MaleZombie){
                return "fallBack";
            }else if(zombieSort == ZombieSort.nv_jiangshi || 
				zombieSort == ZombieSort.nan_jiangshi|| 
				zombieSort == ZombieSort.crawl_jiangshi|| 
				zombieSort == ZombieSort.remote_jiangshi|| 
				zombieSort == ZombieSort.dog_jiangshi){
                return "die";
            }
        }

        // Also returned for unknow, and for Dead if the sort is not in either list.
        return null;
    }

    /// <summary>
    /// The inverse of getAnimationName; a null or unrecognised name maps to unknow, which never
    /// equals a real state, so Update replays a clip.
    /// </summary>
    private State getAnimationState(string animationName){
        if(animationName == null ){
            return State.unknow;
        }

        if(animationName.Equals("shamble") || 
            animationName.Equals("walk") ||
            animationName.Equals("run")){
            return State.Move;
        }else if(animationName.Equals("idle") ){
            return State.Idle;
        }else if(animationName.Equals("fallBack") || 
            animationName.Equals("die")){
            return State.Dead;
        }

        return State.unknow;
    }
    
    private void playAnimation(string name){
		resetSpeed();

        currentAnimationName = name;
        
        animation.CrossFade(name);
    }



   private void playQueuedAnimation(string name){
        resetSpeed();
     
          currentAnimationName = name;
        
        animation.PlayQueued(name);
    }
    
	
	
	

    /// <summary>
    /// True when any enabled clip that is not Loop or PingPong has not yet reached its end.
    /// </summary>
    private bool isOnceAnimationPlaying(){
        foreach(AnimationState state in animation){
            if(state.enabled && 
                state.wrapMode != WrapMode.Loop &&
                state.wrapMode != WrapMode.PingPong &&
                state.time < state.length){
                return true;
            }
        }
        
        return false;
    }

    private float getAnimationTime(string name){
        foreach(AnimationState state in animation){
            if(state.name == name ){
                // Real-time duration: clip length divided by playback speed, e.g. 2 s at speed 0.5
                // is 4 s. A clip name that is not found gives 0.
                return state.length/state.speed;
            }
        }

        return 0;
    }

    /// <summary>
    /// Runs on death: turns off the agent and the head and body colliders, then after one second
    /// swaps every renderer to the dissolve shader and starts the fade in Update. The object is
    /// removed about three seconds after death.
    /// </summary>
    IEnumerator BodyDispear(){

        agent.enabled = false;
        

        Collider headCollider = zombieHead.gameObject.GetComponent<Collider> ();
        if (headCollider != null) {
            headCollider.enabled = false;
        }

        Collider bodyCollider = zombieBody.gameObject.GetComponent<Collider> ();
        if (bodyCollider != null) {
            bodyCollider.enabled = false;
        }

		yield return new WaitForSeconds(1);
		startDissolve = true;
		foreach (Renderer render in mRenderers) {
			render.material.shader = shaderDissolve;
			render.material.SetTexture ("_DissolveSrc", (Texture)Resources.Load ("Shaders/Clouds"));
		}
    }


    private AnimationState animateWithName(string name){

        foreach(AnimationState state in animation){
           if(state.name == name ){
                return state;
           }
        }

        return null;
    }
	
	
    private GameObject GetTargetObject(){
        // The attract target is used only while it exists and the zombie is not already within
        // melee range of its follow target.
        if(playerPropsManager.zombieAttractTarget == null || getFollowTargetDistance() < meleeAttackRange){
            return followTarget.gameObject;
        }else{
            return playerPropsManager.zombieAttractTarget.gameObject;
        }
    }




    /// <summary>
    /// Removes the two subscriptions made in Start so the props manager stops calling this zombie
    /// after it is destroyed.
    /// </summary>
    public void OnDestroy(){
        
        if(playerPropsManager != null ){
            PlayerPropsManager propsManager = playerPropsManager;
            
            propsManager.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
            propsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
            
        }
    }

	
	void OnTriggerEnter(Collider c){
		Debug.Log("OnTriggerEnter");
	}
	
	void OnCollisionEnter(Collision c){
		Debug.Log("OnCollisionEnter");
	}
	
	void OnControllerColliderHit(ControllerColliderHit c){
		Debug.Log("OnControllerColliderHit");
	}






}
