/*
 * Base zombie controller whose Update drives a small state machine (unknow → Idle → Move → Dead)
 * and leaves movement, attacks, damage and state-change reactions to virtual hooks that subclasses
 * override. Start wires up the player's props manager, story controller and follow target, and
 * scales hp and attack by the player level. Update does nothing while action is not none, and in
 * this class only OnUpdateZombieTarget sets action back to none. On death the renderer's shader is
 * swapped to a dissolve shader whose _Amount rises each frame until the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ZombieAI : MonoBehaviour 
{
    public ZombieAI(){
        isLive = true;
    }


    protected virtual void Start(){
        
        if(zombieObject == null ){
            zombieObject = gameObject;
        }

        // Head and body parts are looked up among the children; this base class stores them but
        // does not use them itself.
        zombieHead = GetComponentInChildren<ZombieHead>();
        zombieBody = GetComponentInChildren<ZombieBody>();

        shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");

        // Level scaling uses integer division for attack, e.g. level 5 gives hp 100 + 10 = 110 and
        // attackPoint 1 + 5/4 = 1 + 1 = 2.
        int level = GameSetting.GetInstance().playerConfiguration.GetLevel();
        hp += level*2;
        attackPoint += level/4;


        GameObject fpsPlayer = GameObject.Find("!!!FPS Player Main");
        if(fpsPlayer != null ){
            PlayerPropsManager propsManager = fpsPlayer.GetComponent<PlayerPropsManager>();
            playerPropsManager = propsManager;

            // Subscribing here lets the props manager reset this zombie's state and cancel its
            // action.
            propsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
            propsManager.updateZombieTargetHandle += OnUpdateZombieTarget;

            enemyTag = propsManager.enemyTag;

            storyController = GameObject.Find("StoryController").GetComponent<StoryController>();
            storyGameObject = storyController.currentStoryGameObject;
        }

        // enemyTag may have been replaced by the props manager's tag above, so the follow target
        // is looked up only after that.
        followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;

    }

    protected virtual void Awake () {
    }
    
    protected virtual void Update () {
        // The whole state machine is skipped while an attack or hit is in progress.
        if(action == Action.none){
            // unknow is the reset state set by resetPlayingAnimationSpeed, so the idle hook runs
            // again after each reset.
            if(state == State.unknow){
                OnChangedToIdle();
                state = State.Idle;
            }

            if(state == State.Idle){
                bool isMove = false;
                // A non-positive sightDistance (the default is -1) means the zombie chases at
                // once, whatever the distance.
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
                    OnChangedToMove();
                }
            }

            if(state == State.Move){
                if(OnCheckAttackAction() == false ){
                    OnMove();
                }else{
                    action = Action.attack;
                    OnAttack();
                }
            }


            // The Dead check stops OnDead from running more than once.
            if(hp <= 0 && state != State.Dead ){
                OnDead();
            }

            if(startDissolve){
                // At a speed of 0.5 per second, m_fTime reaches 1 and the object is destroyed
                // about two seconds after dissolving starts.
                m_fTime += Time.deltaTime * m_fDestruktionSpeed;
                
                if (m_fTime >= 1){
                    Destroy(gameObject);
                } else {
                    Debug.Log("startDissolve:"+m_fTime);
                    mRenderer.material.SetFloat("_Amount", m_fTime);
                }
            }
        }

    }



    public enum Action{
        none,
        attack,
        hit
    }

    public enum State{
        unknow=-1,
       
        Idle, 
        Move, 
        Dead
    }
    

    public Renderer mRenderer;
	
	private Shader shaderDissolve;
	private float m_fDestruktionSpeed = 0.5f;
	private float m_fTime;
	
	private bool startDissolve;

    public State state;
    public Action action;

    public GameObject zombieObject;

    protected ZombieHead zombieHead;
    protected ZombieBody zombieBody;

    protected PlayerPropsManager playerPropsManager;
    protected StoryController storyController;
    protected GameObject storyGameObject;

    protected Transform followTarget;

    public float hp = 100;
    public float attackPoint = 1;
    public string enemyTag = "Player";
    
    public float sightDistance = -1;
    public float meleeAttackRange = 2f;
    
    public float attackReloadTime = 1;
    
    public float angularSpeed = 360f;
   
    
    public bool isLive = true;


    public virtual void OnBodyAttacked(float damage){
        GotDamage(damage);
    }

    public virtual void OnHeadAttacked(float damage){
        // Head hits count five times, e.g. 10 damage becomes 50.
        GotDamage(damage*5);
    }

    
    /// <summary>
    /// Empty in the base class, so hp only drops if a subclass overrides this.
    /// </summary>
    protected virtual void GotDamage(float damage){
    }
    /// <summary>
    /// Fallback removal 20 seconds after death; the dissolve in Update normally destroys the object
    /// first.
    /// </summary>
    protected virtual IEnumerator BodyDispear(){
        yield return new WaitForSeconds(20);
        Destroy(gameObject);
    }

    protected virtual void OnMove() {
        



    }


    protected virtual bool OnCheckAttackAction(){
          float distance = getDistance();
        
            
        // Height is flattened so that only the horizontal facing counts toward the 30 degree
        // attack cone.
        Vector3 dir = GetTargetObject().transform.position - transform.position;
        dir.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        float angle = Quaternion.Angle(lookRotation, this.transform.rotation);
                    
        if(hp > 0 && distance < meleeAttackRange && action == Action.none &&
            angle < 30 ){
            return true;
        }

        return false;    
    }

    protected virtual void OnAttack(){
    }

    protected virtual void OnDead(){
        state = State.Dead;
        OnChangedToDead();

        if(storyGameObject != null ){
            storyGameObject.SendMessage("addKills");

            storyGameObject.SendMessage("addCash",100);
        }



        startDissolve = true;
		mRenderer.material.shader = shaderDissolve;
		mRenderer.material.SetTexture ("_DissolveSrc", (Texture)Resources.Load ("Shaders/Clouds"));

        isLive = false;
        StartCoroutine("BodyDispear");
    }

    protected virtual void resetSpeed(){ }

    private float getDistance(){
        return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
    }

    private float getFollowTargetDistance(){
        return Vector3.Distance(zombieObject.transform.position, followTarget.position);
    }

    public virtual void   resetPlayingAnimationSpeed(){
        // A dead zombie keeps its Dead state, so a reset cannot bring it back into the state
        // machine.
        if(state != State.Dead ){
            state = State.unknow;
        }
    }

    public virtual void OnUpdateZombieTarget(){

        if(gameObject != null ){
            action = Action.none;
        }
    }

    protected GameObject GetTargetObject(){
        // The attract target is used only while it exists and the zombie is not already within
        // melee range of its follow target.
        if(playerPropsManager.zombieAttractTarget == null || getFollowTargetDistance() < meleeAttackRange){
            return followTarget.gameObject;
        }else{
            return playerPropsManager.zombieAttractTarget.gameObject;
        }
    }

    protected virtual void OnChangedToMove(){}
    protected virtual void OnChangedToIdle(){}
    protected virtual void OnChangedToDead(){}
    protected virtual void OnAttackOver(){}
    protected virtual void OnHitOver(){}
}
