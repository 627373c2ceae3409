/*
 * Flying zombie that replaces the base setup to find the player object, subscribe to environment
 * events, cache its animation, head and body, and choose an aim point. Its "walk" state is a fly
 * state, and it always starts idle with no free-walk option. The aim point is the target's
 * position plus a small random offset, chosen again each time the environment reports a new
 * target. OnZombieDie removes both event subscriptions, pays kills and cash, and switches its
 * renderers to a dissolve shader.
 */
using UnityEngine;

public class FSMFlyZombieAI : FSMZombieAI {
	public float straightFlyDistance = 2.0f;
	
	[HideInInspector]
	public Vector3 attackPositionOffset;
	[HideInInspector]
	public Vector3 target;
	
	protected override void initZombieProps(){
		this.shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		
		this.obstacle = this.gameObject.GetComponent<NavMeshObstacle>();
		// Looks up the story-mode player by name first and falls back to the endless controller
		// object.
		GameObject player = GameObject.Find("!!!FPS Player Main");
		if(player == null){
			player = GameObject.Find("EndlessSniperController");
			storyGameObject = player.GetComponent<EndlessSniperController>().endlessSniperSFSM.gameObject;
		}
		
		if(player!=null){
			iZombieEnvironment = player.GetComponent<PlayerPropsManager>();
			if(iZombieEnvironment == null){
				iZombieEnvironment = player.GetComponent<EndlessSniperController>();
			}
			// Both subscriptions are removed in OnZombieDie.
			iZombieEnvironment.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle += OnUpdateZombieTarget;
			enemyTag = iZombieEnvironment.enemyTag;
			
			iStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();
			storyGameObject = iStoryController.currentStoryGameObject;
		}
		
		int _level = GameSetting.GetInstance().playerConfiguration.GetLevel();
		
		if(this.zombieObject == null){
			this.zombieObject = this.gameObject;
		}
		Debug.Log("init zombieObject:" + this.zombieObject + " " + this.gameObject);
		
		this.animation  = this.zombieObject.GetComponent<Animation>();
		this.resetAnimationSpeed();
		
		this.followTarget        = GameObject.FindGameObjectWithTag(enemyTag).transform;
		this.zombieHead          = this.gameObject.GetComponentInChildren<ZombieHead>();				
		this.zombieBody          = this.gameObject.GetComponentInChildren<ZombieBody>();	
		
		this.initZombieTarget();

		// Adds 0.5 to 1.5 seconds so fly zombies do not attack in step.
		attackReloadTime += Random.Range(0.5f, 1.5f);
		
		// Turning speed is raised only when an attract target exists and the zombie is at least
		// attackRange from the follow target.
		if(isZombieAttractTarget()){
			this.angularSpeed = 1000f;
		}
	}
	
	public override void initStates(){
		this.stateMachine = new FSMStateMachine();
		this.states = new System.Collections.Generic.Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(stateMachine, this);
		this.states["walk"] = new ZombieFlyState(stateMachine, this);
		this.states["attack"] = new ZombieAttackState(stateMachine, this);
		this.states["die"] = new ZombieDieState(stateMachine, this);
		this.states["hit"] = new ZombieHitState(stateMachine, this);
		
		((ZombieAttackState)this.states["attack"]).animName = "attack";
		

		// Starts idle whatever isFree says, since no freeWalk state is built here.
		stateMachine.changeToNextState(states["idle"]);
	}
	
	
	protected override void resetAnimationSpeed(){
		float _speedScale = 1.0f;
		if(iZombieEnvironment != null){
			_speedScale = iZombieEnvironment.zombieMotionSpeed;
			
		}
		foreach(AnimationState state in animation)
		{	
			state.speed = 1.0f * _speedScale;
		}
	}
	
	private bool isZombieAttractTarget(){
		if(iZombieEnvironment.zombieAttractTarget == null || getFollowTargetDistance() < attackRange){
			return false;
		}
		return true;
	}
	
	public void initZombieTarget(){
		target = GetTargetObject().transform.position;
		
		// Up to 0.5 on x and y, rotated by the target's rotation so the offset lies in the
		// target's own x-y plane.
		float _offsetX = Random.Range(-0.5f, 0.5f);
		float _offsetY = Random.Range(-0.5f, 0.5f);		
		attackPositionOffset = new Vector3(_offsetX, _offsetY, 0.0f);
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
	}
	
	public void OnUpdateZombieTarget(){
		// Each target change sends the zombie back to idle before the new aim point is stored.
		if(this.gameObject != null){
			stateMachine.changeToNextState(states["idle"]);
		}
		target = GetTargetObject().transform.position;
		
		float _offsetX = Random.Range(-0.5f, 0.5f);
		float _offsetY = Random.Range(-0.5f, 0.5f);		
		attackPositionOffset = new Vector3(_offsetX, _offsetY, 0.0f);
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;

		this.angularSpeed = 1000f;
	}
	
	public override void OnZombieDie(){
		if(iZombieEnvironment!=null){
			iZombieEnvironment.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}
		
		if (dieAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
			AudioSource.PlayClipAtPoint (dieAudio, transform.position, 1.0f);
		}
		
		// Kills and cash go to the story object by SendMessage; cash is gold scaled by goldRate.
		storyGameObject.SendMessage("addKills", exp);
		storyGameObject.SendMessage("addCash",  gold * iStoryController.goldRate());
		
		foreach(Renderer renderer in mRenderers){
			// Each renderer's material switches to the dissolve shader, using a texture loaded
			// from Resources as its dissolve source.
			renderer.material.shader = shaderDissolve;
			renderer.material.SetTexture("_DissolveSrc", (Texture)Resources.Load("Shaders/Clouds"));	
		}
		
		Rigidbody rigidBody = this.gameObject.GetComponent<Rigidbody>();
		// Adds a Rigidbody only if none exists, and freezes its rotation so the body does not
		// tumble.
		if(rigidBody == null){
			rigidBody = this.gameObject.AddComponent<Rigidbody>();
		}
		rigidBody.freezeRotation = true;
	}
}
