/*
 * Spins the first child of this object about its local y axis at speed degrees per second, using a
 * state machine. OnEnable builds the machine and states on first use, resets both rotations and
 * enters the rotation state; Update ticks the machine every frame. The rotation state runs for a
 * random 3–6 s and then hands the choice to changeToRandomState, which only ever picks the
 * rotation state. A fire state with the same burst timing as WeaponUIFire is also built.
 */
using UnityEngine;

public class WeaponUIRotation : MonoBehaviour
{

	public float speed = 0;
	
	public float fireSpeed =0;
	
	FSMStateMachine stateMachine;
	
	RotationState rotationState;
	
	FireState fireState;
	
	GameObject rotationItem;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void changeToRandomState(){
		stateMachine.changeToNextState(rotationState);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		stateMachine.FSMUpdate();
	}
	
	void OnEnable(){

		if(stateMachine==null){
			// The child to spin is looked up once, so it must exist as child 0 at the first
			// enable.
			rotationItem = transform.GetChild(0).gameObject;
			stateMachine = new FSMStateMachine();
			rotationState = new RotationState(stateMachine, this);
			fireState = new FireState(stateMachine,this);
		}
		
		// Both the spinning child and this object are reset, so every enable starts from identity.
		rotationItem.transform.localRotation = Quaternion.identity;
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
	
	
	class RotationState:FSMBaseState{

		WeaponUIRotation weaponUIRotation;
		
		
		float endTime;
		
		public RotationState (FSMStateMachine stateMachine, WeaponUIRotation weaponUIRotation):base(stateMachine){
			this.weaponUIRotation = weaponUIRotation;
		}
		
		public override void DoEnter ()
		{
			// Each rotation window lasts a random 3–6 s.
			endTime= Time.time + Random.Range(3f,6f);
		}
		
		public override void DoExecute ()
		{
			// Reading the euler angles back and subtracting keeps the child turning in the
			// negative y direction. Example: speed 30 over a 0.02 s frame takes 0.6 degrees off.
			Vector3 eulerAngles =weaponUIRotation.rotationItem.transform.localRotation.eulerAngles;
			eulerAngles.y -= (weaponUIRotation.speed*Time.deltaTime);
			weaponUIRotation.rotationItem.transform.localRotation = Quaternion.Euler(eulerAngles);
			
			if(Time.time > endTime){
				// When the window ends, the next state is left to changeToRandomState.
				weaponUIRotation.changeToRandomState();
			}			
		}
		
		public override void DoExit ()
		{
		}
	}
	
	class FireState:FSMBaseState{

		WeaponUIRotation weaponUIRotation;
		
		
		float endTime;
		
		float lastFireTime;
		
		public FireState (FSMStateMachine stateMachine, WeaponUIRotation weaponUIRotation):base(stateMachine){
			this.weaponUIRotation = weaponUIRotation;
		}
		
		public override void DoEnter ()
		{
			// A burst lasts between 2× and 10× fireSpeed, with the bounds capped at 1 s and 3 s.
			// Example: fireSpeed 0.2 gives 0.4–2 s.
			float minTime = weaponUIRotation.fireSpeed *2f;
			float maxTime = weaponUIRotation.fireSpeed * 10f;
			if(minTime >1)
				minTime =1;
			
			if(maxTime > 3)
				maxTime = 3;
			
			endTime= Time.time + Random.Range(minTime,maxTime);
			
			lastFireTime = -1;
		}
		
		public override void DoExecute ()
		{
			// A shot fires whenever fireSpeed seconds have passed since the last one. Starting
			// lastFireTime at -1 lets the first tick fire.
			if(Time.time > lastFireTime + weaponUIRotation.fireSpeed){
				weaponUIRotation.Fire();
				lastFireTime = Time.time;
			}
			if(Time.time > endTime){
				// A finished burst goes through changeToRandomState, which picks the rotation
				// state.
				weaponUIRotation.changeToRandomState();
			}			
		}
		
		public override void DoExit ()
		{
		}
	}
}
