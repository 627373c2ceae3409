/*
 * Drives a boss enemy through a state machine of Idle, Move and Dead. A separate Action (attack,
 * hit, roar) blocks clip switching and movement while it is set. Each frame Update turns Idle into
 * Move when the target is within sight, or at once when sightDistance is not positive. It starts
 * an attack when the boss faces the target within the current mode's range and steers a
 * NavMeshAgent toward a target position refreshed every 3 seconds. When hp falls to zero it dies,
 * reports the kill and dissolves the body. Damage enters through OnBodyAttacked and
 * OnHeadAttacked, and checkZombieProcess compares hp with 90%, two thirds and one third of maxHp
 * to switch to melee and raise bossSpeed with a roar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieBossAI : MonoBehaviour
{

    public enum State
    {
        /// <summary>
        /// Transient value: resetPlayingAnimationSpeed sets it so the next Update falls back to
        /// Idle, and getAnimationState returns it for a null or unlisted clip name, so such a name
        /// never matches the state and the state clip is replayed once action is none.
        /// </summary>
        unknow = -1,
        Idle,
        Move,
        Dead
    }

    public enum Action
    {
        none,
        attack,
        hit,
        roar
    }

    /// <summary>
    /// 是否主动攻击
    /// </summary>
    public bool isInitiative = true;

    /// <summary>
    /// 转头的速度
    /// </summary>
    [HideInInspector]
    public float angularSpeed = 360;

    /// <summary>
    /// 是否能用脚移动
    /// </summary>
    public bool hasCrawl = true;

    /// <summary>
    /// Raised by twice the player level in Start before maxHp is taken, so the phase thresholds
    /// scale with it: level 5 gives hp and maxHp of 110.
    /// </summary>
    public float hp = 100;

    /// <summary>
    /// 攻击力
    /// </summary>
    public float attackPoint = 1;

    /// <summary>
    /// 标记敌人的Tag
    /// </summary>
    public string enemyTag = "Player";

    /// <summary>
    /// 视野半径，<0为触发式
    /// </summary>
    public float sightDistance = -1;

    /// <summary>
    /// 攻击范围
    /// </summary>
    public float meleeAttackRange = 2;
    public float rangeAttackRange = 8;

    /// <summary>
    /// 攻击冷却时间
    /// </summary>
    public float attackReloadTime = 0.5f;

    /// <summary>
    /// 攻击准备时间
    /// </summary>
    public float attackPrepareTime = 0.5f;

    /// <summary>
    /// 是否存活，死之后不再进行运算
    /// </summary>
    public bool isLive = true;

    /// <summary>
    /// Must be assigned: BodyDispear swaps its shader and Update writes the _Amount property while
    /// dissolving.
    /// </summary>
    public Renderer mRenderer;
    private Shader shaderDissolve;
    /// <summary>
    /// Dissolve progress from 0 to 1; at 0.5 per second it reaches 1 and destroys the object 2
    /// seconds after startDissolve is set, about 4 seconds after death counting BodyDispear's wait.
    /// </summary>
    private float m_fTime;
    private float m_fDestruktionSpeed = 0.5f;

    private bool startDissolve;

    /// <summary>
    /// Carries the Animation and NavMeshAgent and gives the position used for every distance; Start
    /// falls back to this object.
    /// </summary>
    public GameObject zombieObject;

    private float maxHp;

    /// <summary>
    /// hp as of the previous checkZombieProcess call; each threshold there fires only on the call
    /// where hp drops from strictly above it to below it, so each phase change happens once.
    /// </summary>
    private float lastCheckedHp;

    /// <summary>
    /// 投掷物的transform
    /// </summary>
    public Transform throwTransform;
    /// <summary>
    /// 投掷物
    /// </summary>
    public GameObject throwObject;

    private NavMeshAgent agent;
    private NavMeshObstacle obstacle;

    /// <summary>
    /// Clip last started through playAnimation; Update maps it back to a State to decide whether
    /// the state clip must be replayed, and clearing it forces that replay.
    /// </summary>
    private string currentAnimationName;

    private ZombieHead zombieHead;
    private ZombieBody zombieBody;

    /// <summary>
    /// Cached destination, refreshed at most every 3 seconds; a lastModifiedTargetTime of 0 means
    /// none has been picked yet.
    /// </summary>
    private Vector3 target;
    private float lastModifiedTargetTime = 0;

    private PlayerPropsManager playerPropsManager;

    private StoryController storyController;
    private GameObject storyGameObject;

    private Animation animation;

    // Use this for initialization
    void Start()
    {
        cameraObject = Camera.main.gameObject;
        shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
        obstacle = gameObject.GetComponent<NavMeshObstacle>();
        // Always starts in ranged mode whatever the Inspector value; checkZombieProcess switches
        // to Melee once hp drops below 90% of maxHp.
        attackMode = AttackMode.Range;
        // Only when this object is found are the manager events subscribed and the story object
        // captured; OnDestroy removes both handlers.
        GameObject fpsPlayer = GameObject.Find("!!!FPS Player Main");
        if (fpsPlayer != null)
        {
            playerPropsManager = fpsPlayer.GetComponent<PlayerPropsManager>();
            playerPropsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
            playerPropsManager.updateZombieTargetHandle += OnUpdateZombieTarget;
            // enemyTag must be copied before the FindGameObjectWithTag call below, so the follow
            // target comes from the manager's tag.
            this.enemyTag = playerPropsManager.enemyTag;

            storyController = GameObject.Find("StoryController").GetComponent<StoryController>();
            storyGameObject = storyController.currentStoryGameObject;
        }

        int playerLevel = GameSetting.GetInstance().playerConfiguration.GetLevel();
        hp += playerLevel * 2;
        maxHp = hp;
        lastCheckedHp = hp;
        // Integer division: level 7 adds 1, level 8 adds 2.
        attackPoint += playerLevel / 4;

        if (obstacle != null)
        {
            obstacle.enabled = false; //默认关闭，攻击时打开
        }

        if (zombieObject == null)
        {
            zombieObject = this.gameObject;
        }
        Debug.Log("init zombieObject:" + zombieObject + " " + this.gameObject);

        // Fetched before resetSpeed and playAnimation, which both iterate this component.
        animation = zombieObject.GetComponent<Animation>(); //从脚本较后显示

        resetSpeed();
        playAnimation(getAnimationName(state));
        agent = zombieObject.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = zombieObject.AddComponent<NavMeshAgent>();
        }
        agent.ActivateCurrentOffMeshLink(true);
        followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform; //使用findGameObjectWithTag过频导致gc过频，已将频率降低
        isLive = true;

        zombieHead = GetComponentInChildren<ZombieHead>();
        zombieBody = GetComponentInChildren<ZombieBody>();

        lastModifiedTargetTime = 0;

        bossSpeed = 1;
    }

    /// <summary>
    /// Handler for the manager's motion-speed event; instead of retiming the playing clip it forces
    /// a replay, so the next Update goes unknow to Idle, possibly to Move the same frame, and
    /// playAnimation reapplies resetSpeed with the new speed.
    /// </summary>
    private void resetPlayingAnimationSpeed()
    {
        if (state != State.Dead)
        { //只能跟上传入，直接赋成改变前的动作有界面突变
            state = State.unknow;
            currentAnimationName = null;
        }
    }

    /// <summary>
    /// Every clip except die runs at zombieMotionSpeed times bossSpeed, for example 1 × 1.4 = 1.4
    /// in the last phase, while die is fixed at 0.5; getAnimationTime divides by these speeds, so
    /// coroutine waits shrink with them.
    /// </summary>
    private void resetSpeed()
    {
        float motionSpeed = 1;

        if (playerPropsManager != null)
        {
            motionSpeed = playerPropsManager.zombieMotionSpeed;
        }
        foreach (AnimationState state in animation)
        {
            if (state.name != "die")
            {
                state.speed = 1 * motionSpeed * bossSpeed;
            }
            else
            {
                state.speed = 0.5f;
            }
        }
    }

    public State state = State.Idle;
    public Action action = Action.none;
    /// <summary>
    /// 攻击方式，Range是投掷灾难
    /// </summary>
    public AttackMode attackMode;

    /// <summary>
    /// Phase multiplier of 1, 1.2 or 1.4 applied to clip speed, agent speed and turn speed, and
    /// squared in the attack reload wait.
    /// </summary>
    private float bossSpeed = 1;

    void Update()
    {
        if (state == State.unknow)
        {
            state = State.Idle;
        }

        if (state == State.Idle)
        {
            bool shouldMove = false;
            if (sightDistance > 0)
            {
                float distance = getDistance();
                if (distance < sightDistance)
                {
                    shouldMove = true;
                }
            }
            else {
                shouldMove = true;
            }
            if (shouldMove)
            {
                state = State.Move;
            }
        }
        if (state == State.Move && (followTarget == null || followTarget.transform == null))
        { //玩家死亡
            state = State.Idle;
        }
        if (state == State.Move)
        {
            float distance = getDistance();
            // Height is dropped so only the horizontal angle counts toward the 30-degree facing
            // cone below.
            Vector3 dir = GetTargetObject().transform.position - transform.position;
            dir.y = 0;
            Quaternion lookRotation = Quaternion.LookRotation(dir);
            float angle = Quaternion.Angle(lookRotation, transform.rotation);
            if (hp > 0 && action == Action.none && angle < 30)
            {
                // The range depends on the mode: in Range mode a target 6 units away (under 8) is
                // attacked, in Melee mode it must be under 2.
                if ((distance < meleeAttackRange && attackMode == AttackMode.Melee) || (distance < rangeAttackRange && attackMode == AttackMode.Range))
                {
                    // The agent stops steering and the obstacle blocks others while the boss
                    // stands; the movement block below reverses both once action returns to none.
                    agent.enabled = false;
                    if (obstacle != null)
                    {
                        obstacle.enabled = true; //打开
                    }

                    action = Action.attack;
                    // Started by name so roarAction's StopCoroutine("attackAction") can cancel it.
                    StartCoroutine("attackAction");
                }
            }
        }

        //判定血量
        if (hp <= 0 && state != State.Dead)
        {
            //死亡
            Debug.Log("Get into Dead:" + Time.frameCount);
            // Death is only processed here, not in the damage handlers, and the state check above
            // makes this block run once.
            state = State.Dead;
            isLive = false;
            if (obstacle != null)
            {
                obstacle.enabled = false;
            }
            agent.enabled = false;

            if(storyGameObject != null)
            {
                storyGameObject.SendMessage("addKills");
                storyGameObject.SendMessage("addCash", 100);
            }

            StartCoroutine("BodyDispear");
        }

        //播放动作
        if (state != getAnimationState(currentAnimationName))
        {
            // Attack, hit and roar clips are not overridden by state clips, but death interrupts
            // them.
            if (action == Action.none || state == State.Dead)
            {
                //只有没操作，或者是死亡情况允许动作切换
                string animationName = getAnimationName(state);
                //播放
                playAnimation(animationName);
            }
        }

        if (startDissolve)
        {
            //播放到最后一帧，渐变的效果
            m_fTime += Time.deltaTime * m_fDestruktionSpeed;

            if (m_fTime >= 1)
            {
                Destroy(this.gameObject);
            }
            else
            {
                mRenderer.material.SetFloat("_Amount", m_fTime);
            }
        }

        //移动组件
        if (state == State.Move && action == Action.none)
        {
            //重新指定目标
            if (obstacle != null)
            { //关闭Obstacle
                obstacle.enabled = false;
            }
            // Re-enabled each frame while moving freely, after being turned off for attacks.
            agent.enabled = true;

            float motionSpeed = 1;
            if (playerPropsManager != null)
            {
                motionSpeed = playerPropsManager.zombieMotionSpeed;
            }
            // Base 1.5 scaled by both multipliers, for example 1.5 × 1 × 1.2 = 1.8.
            agent.speed = getSpeed() * motionSpeed * bossSpeed;
            agent.angularSpeed = this.angularSpeed * motionSpeed * bossSpeed;

            // Re-picks the target position on the first frame and then every 3 seconds, while
            // SetDestination is called every frame with the cached value.
            if (this.lastModifiedTargetTime == 0 || Time.time - lastModifiedTargetTime > 3)
            {
                target = GetTargetObject().transform.position;
                this.lastModifiedTargetTime = Time.time;
            }
            agent.SetDestination(target);
        }
        else
        {
            // Covers idle, acting and dead frames, so the boss never walks during an attack, hit
            // or roar.
            agent.speed = 0;
        }

    }

    public enum AttackMode
    {
        Melee,
        Range
    }

    public enum AttackDirection
    {
        unknow,left,right
    }

    /// <summary>
    /// 攻击目标
    /// </summary>
    public void attackTarget(AttackDirection attackDirection)
    {
        // In Range mode spawns and launches a copy of throwObject at the target with random
        // spread; in Melee mode it deals attackPoint through a message only while the target is
        // within melee range and hp is positive.
        if (attackMode == AttackMode.Range)
        {
            if (throwObject != null)
            {
                GameObject projectile = Instantiate(throwObject, throwTransform.position, Quaternion.identity) as GameObject;
                projectile.SetActive(true);
                Rigidbody body = projectile.AddComponent<Rigidbody>();
                Vector3 pointForce = projectile.transform.position;
                // Offsetting the application point by up to 1 unit from the projectile's centre
                // adds torque, so throws spin differently.
                pointForce.z = pointForce.z + Random.Range(-1f, 1f); // 设置力的作用点
                pointForce.x = pointForce.x + Random.Range(-1f, 1f); // 设置力的作用点
                float peakY = throwTransform.position.y + 2 + Random.Range(-1f, 1f); // 最高点的高度
                float a = 0.2f;
                float tx = GetTargetObject().transform.position.x + Random.Range(-0.25f, 0.25f);
                float ty = GetTargetObject().transform.position.y + 0.7f;
                float tz = GetTargetObject().transform.position.z + Random.Range(-0.25f, 0.25f);
                float sx = throwTransform.position.x;
                float sy = throwTransform.position.y;
                float sz = throwTransform.position.z;
                // Horizontal distance divided by the sum of the rise term sqrt((peak−start)·a) and
                // the fall term sqrt((peak−target)·a), scaled by 100; with start y 2, peak 4,
                // target y 1.7 and dx 6 this is 100·6/(0.632+0.678) ≈ 458.
                float vx = 100 * (tx-sx)/(Mathf.Sqrt((peakY - sy) * a) + Mathf.Sqrt((peakY - ty) * a));
                // Depends only on the rise to the peak: a rise of 2 gives 100·sqrt(40) ≈ 632.
                float vy = 100 * Mathf.Sqrt(20 * (peakY - sy)); // 设置的初速度
                float vz = 100 * (tz - sz) / (Mathf.Sqrt((peakY - sy) * a) + Mathf.Sqrt((peakY - ty) * a));
                body.AddForceAtPosition(new Vector3(vx, vy, vz), pointForce); // 在pointForce点施加力

            } else {
                Debug.LogError("throwObject Null");
            }

        } else {
            if (getDistance() < meleeAttackRange && hp > 0)
            {  //在攻击时检验僵尸状态，如果已经死亡则避免仍然攻击伤害到玩家
                // Called even without new damage; it then only refreshes lastCheckedHp.
                checkZombieProcess();
                if (attackDirection == AttackDirection.unknow)
                {
                    //判定伤害
                    GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
                }
                else if (attackDirection == AttackDirection.left)
                {
                    //判定伤害
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromRight", new Damage(attackPoint, this)); //命名反转
                }
                else if (attackDirection == AttackDirection.right)
                {
                    //判定伤害
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromLeft", new Damage(attackPoint, this)); //命名反转
                }
            }
        }
    }

    /// <summary>
    /// Picks a clip by mode, waits attackPrepareTime, crossfades it, waits its scaled length,
    /// returns to idle and waits attackReloadTime divided by bossSpeed squared before clearing
    /// action: 0.5 at bossSpeed 1.4 waits about 0.26 s.
    /// </summary>
    private IEnumerator attackAction()
    {
        Debug.Log("attackAction");
        action = Action.attack;
        agent.speed = 0;
        string animationName = null;
        if (attackMode == AttackMode.Melee)
        {
            // The integer Range excludes its upper bound, so the two melee clips are equally
            // likely.
            animationName = Random.Range(0, 2) == 0 ? "attack1" : "attack2";
        }
        else
        {
            animationName = "throw";
        }

        //准备时间
        yield return new WaitForSeconds(attackPrepareTime);
        //开始攻击
        if (animationName != null)
        {
            // Applied before the crossfade so the clip and the following getAnimationTime both use
            // the current speed.
            resetSpeed();
            animation.CrossFade(animationName);
        }
        else
        {
            Debug.Log("Loss attackAction anime");
        }

        yield return new WaitForSeconds(getAnimationTime(animationName));
        // Records idle as the current clip, so once action clears Update replays the walk clip
        // while in Move.
        playAnimation("idle");
        yield return new WaitForSeconds(attackReloadTime / bossSpeed / bossSpeed);
        action = Action.none;
    }

    /// <summary>
    /// 受击
    /// </summary>
    /// <returns></returns>
    private IEnumerator hitAction(string name)
    {
        // Holds the hit action for the clip's scaled length; clearing the clip name makes Update
        // replay the state clip afterwards.
        action = Action.hit;
        currentAnimationName = null;
        resetSpeed();
        animation.CrossFade(name);
        yield return new WaitForSeconds(getAnimationTime(name));
        action = Action.none;
    }

    public virtual void OnBodyAttacked(float damage)
    {
        if (state != State.Dead)
        {
            // Damage is subtracted as given; death follows on the next Update.
            hp -= damage; //伤害处理
            checkZombieProcess();
        }
    }

    public virtual void OnHeadAttacked(float damage)
    {
        if (state != State.Dead)
        {
            // Head hits count double, so 10 damage removes 20 hp, and the story object is told of
            // the headshot.
            hp -= damage * 2; //伤害处理
            checkZombieProcess();
            
            if(storyGameObject!=null)
            {
                storyGameObject.SendMessage("addHeadShot");
            }
        }
    }

    private float getDistance()
    {
        // Measured to GetTargetObject, which may be the attract target rather than the player.
        return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
    }

    private float getFollowTargetDistance()
    {
        return Vector3.Distance(zombieObject.transform.position, followTarget.position);
    }

    private float getSpeed()
    {
        return 1.5f;
    }

    private string getAnimationName(State state)
    {
        if (state == State.Idle)
        {
            return "idle";
        }
        else if (state == State.Move)
        {
            return "walk";
        }
        else if (state == State.Dead)
        {
            return "die";
        }
        return null;
    }

    private State getAnimationState(string animationName)
    {
        if (animationName == null)
        {
            return State.unknow;
        }
        // Also accepts clip names getAnimationName never returns, so any of them counts as Move.
        if (animationName.Equals("shamble") || animationName.Equals("walk") || animationName.Equals("run"))
        {
            return State.Move;
        }
        else if (animationName.Equals("idle"))
        {
            return State.Idle;
        }
        else if (animationName.Equals("fallBack") || animationName.Equals("die"))
        {
            return State.Dead;
        }
        return State.unknow;
    }

    private void playAnimation(string name)
    {
        resetSpeed();
        currentAnimationName = name;
        animation.CrossFade(name);
    }

    private void playQueuedAnimation(string name)
    {
        resetSpeed();
        currentAnimationName = name;
        // Queues the clip after the current one instead of crossfading, still recording its name.
        animation.PlayQueued(name);
    }

    /// <summary>
    /// True while any enabled clip that neither loops nor ping-pongs has not reached its length.
    /// </summary>
    private bool isOnceAnimationPlaying()
    {
        foreach (AnimationState state in animation)
        {
            if ((state.enabled))
            { //仍然开启动画
                if (state.wrapMode != WrapMode.Loop && state.wrapMode != WrapMode.PingPong)
                { //正在播放的pingpong 动画除外
                    if (state.time < state.length)
                    { //没有播放完毕
                        return true;
                    }
                }

            }
        }
        return false;
    }

    private float getAnimationTime(string name)
    {
        foreach (AnimationState state in animation)
        {
            if (state.name == name)
            {
                // Real duration at the current speed: a 2 s clip at speed 1.4 lasts about 1.43 s;
                // an unknown name yields 0, so the caller's wait is zero.
                return state.length / state.speed;
            }
        }
        return 0;
    }

    private GameObject cameraObject;

    private IEnumerator BodyDispear()
    {
        // Only the target event is dropped here; the speed event stays subscribed until OnDestroy.
        playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;

        agent.enabled = false;
        // Head and body colliders are turned off so later hits no longer reach the damage
        // handlers.
        Collider headCollider = zombieHead.gameObject.GetComponent<Collider>();
        if (headCollider != null)
        {
            headCollider.enabled = false;
        }
        Collider bodyCollider = zombieBody.gameObject.GetComponent<Collider>();
        if (bodyCollider != null)
        {
            bodyCollider.enabled = false;
        }
        yield return new WaitForSeconds(2);
        // The shader swap happens after the 2-second wait, and Update then starts advancing
        // m_fTime.
        startDissolve = true;

        mRenderer.material.shader = shaderDissolve;   //把着色器传进去
        mRenderer.material.SetTexture("_DissolveSrc", (Texture)Resources.Load("Shaders/Clouds"));    // 设置覆盖的图片为云


    }

    private AnimationState animateWithName(string name)
    {
        foreach (AnimationState state in animation)
        {
            if (state.name == name)
            {
                return state;
            }
        }
        return null;
    }

    private Transform followTarget;

    private GameObject GetTargetObject()
    {
        // Follows the player unless an attract target exists and the player is farther than melee
        // range: with an attract target set, a player 5 units away is ignored, one 1.5 units away
        // is chased.
        if (playerPropsManager.zombieAttractTarget == null || getFollowTargetDistance() < meleeAttackRange)
        {
            return followTarget.gameObject;
        }
        return playerPropsManager.zombieAttractTarget.gameObject;
    }

    public void OnUpdateZombieTarget()
    {
        if (this.gameObject != null)
        {
            // Clears the action so Update may move or attack again at once; a running attackAction
            // still clears it again when its waits end.
            action = Action.none;
        }
    }
    public void OnDestroy()
    {
        if (playerPropsManager != null)
        {
            playerPropsManager.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
            playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
        }
    }
    /// <summary>
    /// These three handlers only log.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        Debug.Log("OnTriggerEnter");
    }
    void OnCollisionEnter(Collision c)
    {
        Debug.Log("OnCollisionEnter");
    }

    void OnControllerColliderHit(ControllerColliderHit c)
    {
        Debug.Log("OnControllerColliderHit");
    }

    private void checkZombieProcess()
    {
        // With maxHp 110 the thresholds are 99, about 73.3 and about 36.7; a single drop from 100
        // to 30 crosses all three, switching to Melee, setting bossSpeed to 1.2 and then 1.4 and
        // starting two roars.
        if (hp < maxHp * 0.9f && lastCheckedHp > maxHp * 0.9f)
        {
            attackMode = AttackMode.Melee;
        }
        if (hp < (maxHp / 3 * 2) && lastCheckedHp > (maxHp / 3 * 2))
        {
            bossSpeed = 1.2f;
            StartCoroutine(roarAction());
        }
        if (hp < maxHp / 3 && lastCheckedHp > maxHp / 3)
        {
            bossSpeed = 1.4f;
            StartCoroutine(roarAction());
        }
        lastCheckedHp = hp;
    }

    public void OnStep()
    {
        float distance = getDistance();
        float power = 0;
        if (distance < 30)
        {
            // Power falls linearly from 0.2 at distance 0 to 0 at 30 or beyond: at 15 units it is
            // 0.1.
            power = (30 - distance) / 30 * 0.2f;
        }

        cameraObject.SendMessage("boom", power);
    }

    private IEnumerator roarAction()
    {
        // Cancels a pending attack by name; the obstacle and disabled agent stay as they were
        // until Update's movement block runs after action returns to none.
        StopCoroutine("attackAction");
        action = Action.roar;
        playAnimation("roar");
        yield return new WaitForSeconds(getAnimationTime("roar"));
        action = Action.none;
    }
}
