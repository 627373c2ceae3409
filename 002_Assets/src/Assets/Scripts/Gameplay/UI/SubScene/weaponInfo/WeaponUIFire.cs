/*
 * Animates a weapon preview with a two-state machine that switches at random between idling and
 * firing bursts. OnEnable builds the machine once, resets the local rotation and enters a state
 * with even odds, and Update ticks the machine each frame. The idle state lasts 2–4 s and then
 * rolls again. The fire state replays the Fire clip every fireSpeed seconds (the value
 * SetFireSpeed stores) and returns to idle after a burst whose length is derived from fireSpeed.
 */
using UnityEngine;

public class WeaponUIFire : MonoBehaviour
{

	public float speed = 0;
	public float fireSpeed =0;
	
	FSMStateMachine stateMachine;
	
	WeaponIdleState idleState;
	
	FireState fireState;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void changeToRandomState(){
		// With int bounds, Random.Range excludes the upper bound, so the result is 0 or 1, each
		// half the time.
		bool isFire = Random.Range(0,2)==0;;
		if(isFire){
			stateMachine.changeToNextState(fireState);
		}else{
			stateMachine.changeToNextState(idleState);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		stateMachine.FSMUpdate();
	}
	
	void OnEnable(){

		// The machine and both states are created only on the first enable and are reused on later
		// enables.
		if(stateMachine==null){
			stateMachine = new FSMStateMachine();
			idleState = new WeaponIdleState(stateMachine, this);
			fireState = new FireState(stateMachine,this);
		}
		
		transform.localRotation = Quaternion.identity;
		changeToRandomState();
	}
	
	void OnDisable(){

	}
	
	void Fire(){
		Animation[] animations = transform.GetComponentsInChildren<Animation>();
		Animation currentAnimation = null;
		foreach(Animation animation in animations){
			if(animation.gameObject.activeSelf){
				currentAnimation = animation;
				break;
			}
		}
		
		if(currentAnimation != null){
			currentAnimation["Fire"].normalizedTime = 0f;						
			currentAnimation.Play("Fire")	;		
		}														
	}
	
	public void SetFireSpeed(float fireSpeed){
				this.fireSpeed = fireSpeed;
	}
	
	
	class WeaponIdleState:FSMBaseState{
		
		WeaponUIFire weaponUIFire;
		
		
		float endTime;
		
		public WeaponIdleState (FSMStateMachine stateMachine, WeaponUIFire weaponUIFire):base(stateMachine){
			this.weaponUIFire = weaponUIFire;
		}
		
		public override void DoEnter ()
		{
			// Idle lasts a random 2–4 s before the next roll.
			endTime= Time.time + Random.Range(2f,4f);
		}
		
		public override void DoExecute ()
		{
			if(Time.time > endTime){
				weaponUIFire.changeToRandomState();
			}			
		}
		
		public override void DoExit ()
		{
		}
	}
	
	class FireState:FSMBaseState{
		
		WeaponUIFire weaponUIFire;
		
		
		float endTime;
		
		float lastFireTime;
		
		public FireState (FSMStateMachine stateMachine, WeaponUIFire weaponUIFire):base(stateMachine){
			this.weaponUIFire = weaponUIFire;
		}
		
		public override void DoEnter ()
		{
			// Burst length is random between 2× and 10× fireSpeed, with the bounds capped at 1 s
			// and 3 s. Example: fireSpeed 0.15 gives 0.3–1.5 s; fireSpeed 0.5 gives 1–3 s.
			float minTime = weaponUIFire.fireSpeed *2f;
			float maxTime = weaponUIFire.fireSpeed * 10f;
			if(minTime >1)
				minTime =1;
			
			if(maxTime > 3)
				maxTime = 3;
			
			endTime= Time.time + Random.Range(minTime,maxTime);
			
			// Setting -1 lets the first DoExecute fire at once whenever Time.time exceeds
			// fireSpeed - 1.
			lastFireTime = -1;
		}
		
		public override void DoExecute ()
		{
			// A new shot fires once fireSpeed seconds have passed since the last one.
			if(Time.time > lastFireTime + weaponUIFire.fireSpeed){
				weaponUIFire.Fire();
				lastFireTime = Time.time;
			}
			if(Time.time > endTime){
				// A finished burst always goes straight to idle instead of rolling again, so two
				// bursts are always separated by at least 2 s of idle.
				weaponUIFire.stateMachine.changeToNextState(weaponUIFire.idleState);
			}			
		}
		
		public override void DoExit ()
		{
		}
	}
}
