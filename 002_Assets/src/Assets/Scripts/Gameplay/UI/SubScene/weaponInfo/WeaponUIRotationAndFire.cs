/*
 * Plays a looping weapon showcase. A coroutine turns the first child by -65° about y, opens a
 * firing window, then turns it a further -295° to complete a full 360° turn. During the window,
 * isFiring lets Update tick the state machine, which replays the Fire clip every fireSpeed
 * seconds; each shot also calls DShell on the child's WeaponUIWeaponController. OnEnable builds
 * the states once, resets the pose and starts the loop. OnDisable stops the coroutines, rewinds
 * the clip, destroys the iTween components and removes child objects named Shell.
 */
using UnityEngine;
using System.Collections;

public class WeaponUIRotationAndFire : MonoBehaviour
{

	public float speed = 0;
	
	public float fireSpeed =0;
	
	FSMStateMachine stateMachine;
	
	RotationState rotationState;
	
	FireState fireState;
	
	GameObject rotationItem;

	public bool isFiring;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Always selects fireState; the turning is done by iTween in StartAnimation.
	/// </summary>
	void changeToRandomState(){
		stateMachine.changeToNextState(fireState);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The machine ticks only while StartAnimation holds isFiring true, so shots happen only
		// inside its firing window.
		if(isFiring)
			stateMachine.FSMUpdate();
	}
	
	void OnEnable(){

		if(stateMachine==null){
			// The spinning child is looked up once, so child 0 must exist at the first enable.
			rotationItem = transform.GetChild(0).gameObject;
			stateMachine = new FSMStateMachine();
			rotationState = new RotationState(stateMachine, this);
			fireState = new FireState(stateMachine,this);
		}
		
		// The Fire clip is rewound before the pose is reset, so an enable starts from the clip's
		// first frame.
		resetAnimation();
		rotationItem.transform.localRotation = Quaternion.identity;
		changeToRandomState();
		// The loop is started by name; StopAllCoroutines in OnDisable halts it.
		StartCoroutine("StartAnimation");
	}
	
	void OnDisable(){
		StopAllCoroutines();
		resetAnimation();
		// The search includes inactive children. Each tween is disabled before Destroy because
		// Destroy takes effect only at the end of the frame.
		iTween[] itweens = GetComponentsInChildren<iTween>(true);
		Debug.Log("Destroy itween :"+itweens.Length);
		foreach (var itween in itweens) {
			itween.enabled =false;
			Object.Destroy(itween);
		}
		
		// This removes ejected shells: DShell parents them under the spinning child and names them
		// Shell.
		foreach (Transform child in rotationItem.transform) {
			if(child.gameObject.name =="Shell"){
				Object.Destroy(child.gameObject);
			}	
		}
		
	}
	
    /// <summary>
    /// One cycle lasts 12 s plus the firing window: a 1 s pause, 2.5 s covering the 1 s turn to
    /// -65°, the window, 1.5 s, then 7 s for the -295° turn back to the start.
    /// </summary>
    IEnumerator StartAnimation () {
		while(true){
			isFiring = false;
			yield return new WaitForSeconds(1);
			// Snapping to identity each cycle means every turn starts from zero, whatever angle
			// the previous turn ended at.
			rotationItem.transform.localRotation = Quaternion.identity;
			iTween.RotateAdd(rotationItem, new Vector3(0,-65f,0), 1);
			yield return new WaitForSeconds(2.5f);
			isFiring = true;
			float minTime = fireSpeed *2f;
			float maxTime = fireSpeed * 10f;
			if(minTime >1)
				minTime =1;
			
			if(maxTime > 3)
				maxTime = 3;
			// This uses the same capped range as FireState.DoEnter. Example: fireSpeed 0.1 gives
			// 0.2–1 s of firing.
			float fireDuration= Random.Range(minTime,maxTime);
			yield return new WaitForSeconds(fireDuration);
			isFiring = false;
			yield return new WaitForSeconds(1.5f);
			iTween.RotateAdd(rotationItem, new Vector3(0,-295f,0), 7);
			yield return new WaitForSeconds(7);
		}
	}
	
	/// <summary>
	/// Poses the model at the Fire clip's first frame without playing it: the state is enabled at
	/// time 0, sampled once, then disabled.
	/// </summary>
	void resetAnimation(){
		Debug.Log("resetAnimation");
		Animation[] animations = transform.GetComponentsInChildren<Animation>();
		Animation currentAnimation = null;
		foreach(Animation animation in animations){
			// Only an active animation that has a Fire clip is chosen, so other Animation
			// components under this transform are skipped.
			if(animation.gameObject.activeSelf && animation["Fire"]!=null){
				currentAnimation = animation;
				break;
			}
		}
		
		if(currentAnimation != null){
			currentAnimation.Stop();
			currentAnimation["Fire"].normalizedTime = 0f;		
			currentAnimation["Fire"].enabled = true;
			currentAnimation.Sample();
			currentAnimation["Fire"].enabled = false;			
		} 
	}
	
	void Fire(){
		
		Animation[] animations = transform.GetComponentsInChildren<Animation>();
		Animation currentAnimation = null;
		foreach(Animation animation in animations){
			if(animation.gameObject.activeSelf && animation["Fire"]!=null){
				currentAnimation = animation;
				break;
			}
		}
		
		if(currentAnimation != null){
			currentAnimation["Fire"].normalizedTime = 0f;						
			currentAnimation.Play("Fire")	;
			// DShell plays the fire sound, ejects a shell and flashes the muzzle. The spinning
			// child must carry a WeaponUIWeaponController.
			rotationItem.GetComponent<WeaponUIWeaponController>().DShell();
		}																
	}
	
	public void SetFireSpeed(float fireSpeed){
				this.fireSpeed = fireSpeed;
	}
	
	
	class RotationState:FSMBaseState{

		WeaponUIRotationAndFire weaponUIRotationAndFire;
		
		
		float endTime;
		
		public RotationState (FSMStateMachine stateMachine, WeaponUIRotationAndFire weaponUIRotationAndFire):base(stateMachine){
			this.weaponUIRotationAndFire = weaponUIRotationAndFire;
		}
		
		public override void DoEnter ()
		{
			// The rotation window is a random 3–6 s.
			endTime= Time.time + Random.Range(3f,6f);
		}
		
		public override void DoExecute ()
		{
			Vector3 eulerAngles =weaponUIRotationAndFire.rotationItem.transform.localRotation.eulerAngles;
			eulerAngles.y -= (weaponUIRotationAndFire.speed*Time.deltaTime);
			weaponUIRotationAndFire.rotationItem.transform.localRotation = Quaternion.Euler(eulerAngles);
			
			if(Time.time > endTime){
				weaponUIRotationAndFire.changeToRandomState();
			}			
		}
		
		public override void DoExit ()
		{
		}
	}
	
	class FireState:FSMBaseState{

		WeaponUIRotationAndFire weaponUIRotationAndFire;
		
		
		float endTime;
		
		float lastFireTime;
		
		public FireState (FSMStateMachine stateMachine, WeaponUIRotationAndFire weaponUIRotationAndFire):base(stateMachine){
			this.weaponUIRotationAndFire = weaponUIRotationAndFire;
		}
		
		public override void DoEnter ()
		{
			// Burst bounds are 2× and 10× fireSpeed, capped at 1 s and 3 s, the same as the
			// coroutine's window.
			float minTime = weaponUIRotationAndFire.fireSpeed *2f;
			float maxTime = weaponUIRotationAndFire.fireSpeed * 10f;
			if(minTime >1)
				minTime =1;
			
			if(maxTime > 3)
				maxTime = 3;
			
			endTime= Time.time + Random.Range(minTime,maxTime);
			
			lastFireTime = -1;
		}
		
		public override void DoExecute ()
		{
			// Firing repeats every fireSpeed seconds and stops only when StartAnimation clears
			// isFiring.
			if(Time.time > lastFireTime + weaponUIRotationAndFire.fireSpeed){
				weaponUIRotationAndFire.Fire();
				lastFireTime = Time.time;
			}
		}
		
		public override void DoExit ()
		{
		}
	}
}
