/*
 * Runs the player's consumable items and passes player-state events between the weapons, camera
 * and the SnipUIManager HUD. Item methods share one pack in GameSetting: each waits out a
 * 0.5-second cooldown kept in lastUseItemTime, most also honour lockUserBehaviour, and most need a
 * positive item count before they spend one, save, and spawn or apply the effect. Effects that
 * outlast the call are exposed as properties: zombieMotionSpeed, headLargenRate and
 * zombieAttractTarget. Changes to the first and last are announced through the two callback
 * properties. Start must run before any item use, because it fills the setting and player fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerPropsManager : MonoBehaviour, IPlayerState, IZombieEnvironment {
	
	
	//=======================================
	//Constants
	//=======================================
	private const float THROW_ZOMBIE_TARGET_ANGLE = 20f;
	/// <summary>
	/// Used by findEmptyPosition both as the length of its forward raycast and as the fallback
	/// distance, in world units, for placing an attract or self-destruct target.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8f;
	
	
	
	//========================================
	//参数
	//========================================
	//防御道具:急救药品
	public int healthRecoverPoint = 100;
	
	//攻击道具:头颅变大
	public bool isHeadLarge = false;
	/// <summary>
	/// Seconds the large-head effect lasts after the latest use; recoverZombieHeadLarger waits this
	/// long before clearing isHeadLarge.
	/// </summary>
	public float headLargenTime = 10f;
	private float _headLargenRate;
	
	/// <summary>
	/// Update eases this toward 1.7 while isHeadLarge is set and back toward 1 otherwise, at 1 unit
	/// per second, so growing or shrinking takes 0.7 s.
	/// </summary>
	public float headLargenRate {
		get {
			return _headLargenRate;
		}
		set {
			_headLargenRate = value;
		}
	}
	//攻击道具:时间冰冻
	[HideInInspector]
	public float zombieMotionSpeed {
		// 1 when normal and 0.4 during a time freeze; Start sets it to 1.
		get;set;
	}
	
	
	//有数据改变时,用于更新zombie的行动效率
	public System.Action updatezombieMotionSpeedHandle {
		// Invoked after every change of zombieMotionSpeed: when a freeze starts and when
		// recoverZombieMotionSpeed ends it. It may be null.
		get;set;
	}
	
	/// <summary>
	/// Invoked whenever zombieAttractTarget is set by a throw or cleared by
	/// OnZombieAttractTargetDie.
	/// </summary>
	public System.Action updateZombieTargetHandle {
		get;set;
	}
	
	/// <summary>
	/// The single active target. While it is non-null, both throwZombieAttracTarget and
	/// throwSelfDestructTarget refuse to spawn another.
	/// </summary>
	public ZombieAttractTarget zombieAttractTarget {
		get;set;
	}
	
	/// <summary>
	/// Seconds a time freeze lasts before recoverZombieMotionSpeed restores full speed.
	/// </summary>
	public float timeFreezeDuration = 10f;
	//========================================
	//-------------------------------
	public Vector3 position {
		get {
			return transform.position;
		}
		// Assignments are discarded; the value always follows this transform.
		set {}
	}
	
	
	//========================================
	//System Soutions
	//========================================
	private GameSetting setting;
	/// <summary>
	/// The FPSPlayer found among the children in Start; the grenade spawn points and the HP queries
	/// read it.
	/// </summary>
	private FPSPlayer player;
	
	[HideInInspector]
	public string enemyTag {
		get;
		set;
	}

	/// <summary>
	/// Called by the lockUserBehaviour setter on every assignment, including the false set in Start
	/// and repeated identical values.
	/// </summary>
	public System.Action lockUserBehaviourHandle;
	private bool _lockUserBehaviour = false;
	/// <summary>
	/// While true, the normal grenade, time freeze, head largen, attract and self-destruct actions
	/// return early; the high grenade, burn grenade and health recover actions do not read it.
	/// </summary>
	public bool lockUserBehaviour {
		get {
			return _lockUserBehaviour;
		}
		set {
			_lockUserBehaviour = value;
			if (lockUserBehaviourHandle != null)
				lockUserBehaviourHandle ();
		}
	}
	
	public ScoreViewController scoreViewController;
	public SmoothMouseLook smoothMouseLook;
	public PlayerWeapons playerWeapons;
	public FPSPlayer fPSPlayer;
	public SnipUIManager snipUIManager;
	public bool continueLerpView = false;
	
	/// <summary>
	/// zombieMotionSpeed must start at 1: timeFreeze only fires while it is at least 1, and the
	/// auto-property would otherwise be 0.
	/// </summary>
	void Start() {
		zombieMotionSpeed = 1f;
		setting = GameSetting.GetInstance ();
		headLargenRate = 1f;
		isHeadLarge = false;
		// This assignment goes through the setter, so lockUserBehaviourHandle fires once at
		// startup.
		lockUserBehaviour = false;
		
		//获取玩家属性信息
		player = transform.GetComponentInChildren(typeof(FPSPlayer)) as FPSPlayer;
		// With 0 here, the first item use is allowed once Time.time reaches 0.5.
		lastUseItemTime = 0f;
		
		updateMusicState ();
		// Random.Range with int arguments excludes the maximum, so any index from 0 to Length-1
		// can be picked. The second updateMusicState call then plays the chosen clip if music is
		// on and the source is not already playing.
		musicSource.clip = scenMusic[Random.Range(0, scenMusic.Length)];
		updateMusicState ();
	}
	
	/// <summary>
	/// Inspector toggle: Update runs ShowSuccessEffect once and clears it.
	/// </summary>
	public bool debugSuccess = false;
	
	void Update() {
		if (isHeadLarge) {
			// At 30 frames per second each step adds about 0.033 until the rate reaches 1.7.
			headLargenRate = Mathf.MoveTowards(headLargenRate,1.7f,Time.deltaTime * (1f));
		} else {
			//回复正常
			if (headLargenRate != 1) {
				headLargenRate = Mathf.MoveTowards(headLargenRate,1f,Time.deltaTime * (1f));
			}
		}
		
		if (debugSuccess) {
			ShowSuccessEffect();
			debugSuccess = false;
		}
	}
	
	/// <summary>
	/// Shared by every item action. A successful use stamps Time.time, and each item method returns
	/// while less than 0.5 s has passed; a grenade at 10.0 s blocks a heal until 10.5 s.
	/// </summary>
	public float lastUseItemTime = 0f;
	public AudioSource audioSource;
	public AudioClip addHpAudio;
	public AudioClip timeFreezeAudio;
	public AudioClip headLargenAudio;
	public AudioClip zombieAttractTargetAudio;
	
	//投掷物:普通手榴弹
	public void throwNormalGrenade() {
		// Throws a normal grenade. It spends one after the cooldown, lock and stock checks and
		// spawns grenades_1 beside the player. If a zombie lies under the weapon's aim it pushes
		// the grenade toward it, otherwise along a fixed arc.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		
		if (lockUserBehaviour) {
			return;	
		}

		GameSetting setting = GameSetting.GetInstance ();
		// A missing pack entry counts the same as zero stock.
		if(setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num > 0){
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num --;
			setting.save();
			//投掷物
			GameObject grenade = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/grenades_1"),player.transform.position + player.transform.rotation * new Vector3(1,1,0) ,Random.rotation);
			grenade.GetComponent<Grenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
			grenade.SetActive(true);
			
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if (weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			// The Ray constructor normalises the direction, so only the Raycast distance limits
			// the search; the mask 1 << layer keeps only colliders on the Zombie layer.
			Ray ray = new Ray(weaponObject.transform.position,weaponObject.transform.rotation * new Vector3(0,0,Grenade.throwRange));
			Debug.DrawRay(weaponObject.transform.position,weaponObject.transform.rotation * new Vector3(0,0,Grenade.throwRange),Color.blue,5);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit,Grenade.throwRange,1 << LayerMask.NameToLayer("Zombie"))) {
				var pos1= grenade.transform.position;	//抛物线的起点
				var pos2 = hit.collider.gameObject.transform.position;	//抛物线的中点
				float mass=0.5f;
				
				float a = pos1.x-pos2.x;
				float b = pos1.y-pos2.y;
				float c = pos1.z-pos2.z;
				
				// Dividing by the 0.5 mass doubles the coefficients: the force is 300 × (target −
				// start) on x and z, plus 400 + 300 × height difference on y. A zombie 10 units
				// ahead at the same height gives (3000, 400), applied once at the grenade's own
				// position.
				float Vx=-150*a/(mass);
				float Vz=-150*c/(mass);
				float Vy=800*mass-150*b/(mass);
				grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),pos1);
				
			} else {
				// The miss branch uses a fixed forward push of 2000 and a lift of 30. Worked out
				// with the weapon at height 0, time = 0.03 + √(0.09 + 20 × 5) / 10 ≈ 1.03, so x ≈
				// −1 / 1.03 / 0.02 ≈ −48.5. The 20 is THROW_ZOMBIE_TARGET_ANGLE; a higher weapon
				// gives a longer time and a smaller sideways x.
				Vector3 orignalF = new Vector3(0,30,2000);
				float vy = orignalF.y;
				float time = vy * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f * vy,2) + THROW_ZOMBIE_TARGET_ANGLE * (5+weaponObject.transform.position.y))/10f;

				orignalF.x = - 1 / time / 0.02f;
				// Rotating by the weapon's orientation turns the local push into world space, so
				// the arc follows the aim.
				Vector3 trueF = weaponObject.transform.rotation * orignalF;
				Debug.Log("orignalF :" + orignalF.x + " " + time);
				grenade.rigidbody.AddForce(trueF);
				
			}
			
		} 
		
	}
	//投掷物:高级手榴弹
	public void throwHighGrenade() {
		// Same flow as throwNormalGrenade, but it spawns grenades_2 with the HighGrenade damage,
		// does not check lockUserBehaviour, and uses the setting field filled in Start.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		
		if(setting.GetPackItem(setting.weaponConfiguration.highGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num > 0){
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num --;
			setting.save();
			//投掷物
			GameObject grenade = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/grenades_2"),player.transform.position +  player.transform.rotation * new Vector3(1,1,0),Random.rotation);
			grenade.GetComponent<HighGrenade>().damage = setting.weaponConfiguration.highGrenade.damage;
			grenade.SetActive(true);
			
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if (weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			Ray ray = new Ray(weaponObject.transform.position,weaponObject.transform.rotation * new Vector3(0,0,Grenade.throwRange));
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit,Grenade.throwRange,1 << LayerMask.NameToLayer("Zombie"))) {
				var pos1= grenade.transform.position;	//抛物线的起点
				var pos2 = hit.collider.gameObject.transform.position;	//抛物线的中点
				float mass=0.5f;
				
				float a = pos1.x-pos2.x;
				float b = pos1.y-pos2.y;
				float c = pos1.z-pos2.z;
				
				// With coefficient 100 and mass 0.5 the force is 200 × (target − start) on x and z
				// and 250 + 200 × height difference on y; a zombie 10 units ahead at equal height
				// gives (2000, 250).
				float Vx=-100*a/(mass);
				float Vz=-100*c/(mass);
				float Vy=500*mass-100*b/(mass);
				grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),pos1);
				
			} else {
				// The lift here is 300: at weapon height 0, time = 0.3 + √(9 + 100) / 10 ≈ 1.34,
				// so x ≈ −37.2.
				Vector3 orignalF = new Vector3(0,300,2000);
				float vy = orignalF.y;
				float time = vy * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f * vy,2) + THROW_ZOMBIE_TARGET_ANGLE * (5+weaponObject.transform.position.y))/10f;
				orignalF.x = - 1 / time / 0.02f;
				Vector3 trueF = weaponObject.transform.rotation * orignalF;
				Debug.Log("orignalF :" + orignalF.x + " " + time);
				grenade.rigidbody.AddForce(trueF);
			}
		}
	}
	
	//投掷燃烧弹
	public void throwBurnGrenade() {
		// Same as throwHighGrenade, but it spawns grenades_3 and applies the BurnGrenade damage;
		// the range still comes from Grenade.throwRange.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		
		if(setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num > 0){
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num --;
			setting.save();
			//投掷物
			GameObject grenade = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/grenades_3"),player.transform.position +  player.transform.rotation * new Vector3(1,1,0),Random.rotation);
			grenade.GetComponent<BurnGrenade>().damage = setting.weaponConfiguration.burnGrenade.damage;
			grenade.SetActive(true);
			
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if (weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			Ray ray = new Ray(weaponObject.transform.position,weaponObject.transform.rotation * new Vector3(0,0,Grenade.throwRange));
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit,Grenade.throwRange,1 << LayerMask.NameToLayer("Zombie"))) {
				var pos1= grenade.transform.position;	//抛物线的起点
				var pos2 = hit.collider.gameObject.transform.position;	//抛物线的中点
				float mass=0.5f;
				
				float a = pos1.x-pos2.x;
				float b = pos1.y-pos2.y;
				float c = pos1.z-pos2.z;
				
				float Vx=-100*a/(mass);
				float Vz=-100*c/(mass);
				float Vy=500*mass-100*b/(mass);
				grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),pos1);
				
			} else {
				Vector3 orignalF = new Vector3(0,300,2000);
				float vy = orignalF.y;
				float time = vy * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f * vy,2) + THROW_ZOMBIE_TARGET_ANGLE * (5+weaponObject.transform.position.y))/10f;
				orignalF.x = - 1 / time / 0.02f;
				Vector3 trueF = weaponObject.transform.rotation * orignalF;
				Debug.Log("orignalF :" + orignalF.x + " " + time);
				grenade.rigidbody.AddForce(trueF);
			}
		}
	}
	
	//防御道具:急救药品
	public void healthRecover(){
		
		// Heals by healthRecoverPoint through HealPlayer and spends one kit. It does not check
		// lockUserBehaviour, and it fetches the FPSPlayer again instead of using the cached field.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}

		if (setting.GetPackItem (setting.weaponConfiguration.healthRecover.id) != null && setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(addHpAudio);
			}
			lastUseItemTime = Time.time;
			FPSPlayer player = transform.GetComponentInChildren(typeof(FPSPlayer)) as FPSPlayer;
			player.HealPlayer(healthRecoverPoint);
			setting.GetPackItem( setting.weaponConfiguration.healthRecover.id).num --;
			setting.save();
		}
		
	}
	
	//攻击道具:时间冰冻
	public void timeFreeze(){
		
		// Slows zombie motion to 0.4 for timeFreezeDuration seconds.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		if (lockUserBehaviour) {
			return;	
		}

		// Requiring a speed of at least 1 keeps freezes from stacking: a second use during an
		// active freeze does nothing and keeps the item.
		if(setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id) != null && setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num > 0 && zombieMotionSpeed >= 1f){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(timeFreezeAudio);
			}
			lastUseItemTime = Time.time;
		
			// The speed is set before the handle runs, so listeners read the new value. The
			// restore coroutine runs on scaled time.
			zombieMotionSpeed = 0.4f;
			StartCoroutine(recoverZombieMotionSpeed());
			if (updatezombieMotionSpeedHandle != null) {
				updatezombieMotionSpeedHandle();	
			}
			setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num --;
			setting.save();
			
			
		}	
	}
	
	//攻击道具:头颅变大
	public void useHeadLargen(){
		
		// Enlarges heads for headLargenTime seconds, restarting the timer on each use.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		if (lockUserBehaviour) {
			return;	
		}

		if(setting.GetPackItem(setting.weaponConfiguration.headLargen.id) != null && setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num > 0 ){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(headLargenAudio);
			}
			lastUseItemTime = Time.time;
		
			// StopCoroutine(string) only stops coroutines started by that name, which is why both
			// calls use strings. A second use 6 s into a 10 s effect cancels the old wait, so the
			// effect lasts 10 s from then.
			StopCoroutine("recoverZombieHeadLarger");
			StartCoroutine("recoverZombieHeadLarger");
			isHeadLarge = true;
			setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num --;
			setting.save();
		}
	}

	
	//攻击道具:吸怪物道具
	public void throwZombieAttracTarget(){
		
		// Places one attract target in front of the player, on the ground, facing the player.
		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}
		// Refuses any throw during the first second after the level loads.
		if(Time.timeSinceLevelLoad < 1f){
			return;
		}
		
		if (lockUserBehaviour) {
			return;	
		}

		// Only one target may exist; the slot frees when OnZombieAttractTargetDie runs.
		if (zombieAttractTarget == null && setting.GetPackItem(setting.weaponConfiguration.zombieAttractTarget.id) != null
		    && setting.GetPackItem(setting.weaponConfiguration.zombieAttractTarget.id).num > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(zombieAttractTargetAudio);
			}
			lastUseItemTime = Time.time;
			Vector3 emptyPosition = findEmptyPosition();
			Debug.Log("Find throwZombieAttracTarget:" + emptyPosition.x + " " +  emptyPosition.y);
			Vector3 startPosition = emptyPosition;
		
			RaycastHit hit;
			Ray ray1 = new Ray(startPosition,new Vector3(0,-1,0));
			// A downward ray onto World Collision drops the target to 0.1 above the floor; if
			// nothing is below within range, it keeps the height returned by findEmptyPosition.
			if (Physics.Raycast(ray1,out hit,Grenade.throwRange,1 << LayerMask.NameToLayer("World Collision"))) {
				startPosition =  hit.point + new Vector3(0,0.1f,0);
			}

			
			// LookRotation of the flattened vector from the target to the player makes the spawned
			// object face the player horizontally.
			GameObject throwObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/ZombieAttractTarget"),startPosition,Quaternion.LookRotation(new Vector3(-startPosition.x + transform.position.x,0,-startPosition.z + transform.position.z)));
			
			throwObject.SetActive(true);
			
			zombieAttractTarget = throwObject.GetComponent <ZombieAttractTarget>();
			// Links the target back to this manager.
			zombieAttractTarget.mPlayerPropsManager = this;
			if (updateZombieTargetHandle != null) {
				updateZombieTargetHandle();	
			}
			
			setting.GetPackItem(setting.weaponConfiguration.zombieAttractTarget.id).num --;
			setting.save();
		}
	}
	
	/// <summary>
	/// Unlike the attract throw, this action spends no item and has no level-load guard, and it
	/// checks the lock before the cooldown. It also places the target 0.3 below the player's height
	/// instead of on the ground hit, and it uses the same single zombieAttractTarget slot.
	/// </summary>
	public void throwSelfDestructTarget() {
		
		if (lockUserBehaviour) {
			return;	
		}

		if (Time.time - lastUseItemTime < 0.5f) {
			return;
		}

		if (zombieAttractTarget == null) {
			lastUseItemTime = Time.time;
			Vector3 emptyPosition = findEmptyPosition();
			Debug.Log("Find SelfDestructTarget:" + emptyPosition.x + " " +  emptyPosition.y);
			Vector3 startPosition = new Vector3(emptyPosition.x,transform.position.y - 0.3f,emptyPosition.z);
			GameObject throwObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/SelfDestructTarget"),startPosition,Quaternion.LookRotation(new Vector3(-startPosition.x + transform.position.x,0,-startPosition.z + transform.position.z)));
			throwObject.SetActive(true);
			zombieAttractTarget = throwObject.GetComponent <ZombieAttractTarget>();
			zombieAttractTarget.mPlayerPropsManager = this;
			if (updateZombieTargetHandle != null) {
				updateZombieTargetHandle();	
			}
		}
	}
	
	//恢复恐怖状态
	IEnumerator recoverZombieMotionSpeed(){
		// WaitForSeconds counts scaled time, so while OnPause holds timeScale at 0 the freeze
		// countdown also stops.
		yield return new WaitForSeconds(timeFreezeDuration);
		zombieMotionSpeed = 1f;
		
		if (updatezombieMotionSpeedHandle != null) {
			updatezombieMotionSpeedHandle();	
		}
	}
	//恢复正常头部
	IEnumerator recoverZombieHeadLarger(){
		// A restart from useHeadLargen replaces this wait, so only the latest use decides when the
		// effect ends.
		yield return new WaitForSeconds(headLargenTime);
		isHeadLarge = false;
	}
	
	/// <summary>
	/// Returns a point on the horizontal line straight ahead of the player: the first World
	/// Collision hit within THROW_ZOMBIE_TARGET_START_DISTANCE, or the point that distance out.
	/// </summary>
	private Vector3 findEmptyPosition() {
		float maxDistance = THROW_ZOMBIE_TARGET_START_DISTANCE;
		FPSPlayer player = transform.GetComponentInChildren(typeof(FPSPlayer)) as FPSPlayer;
		
		Vector3 directVector = player.transform.rotation 	* new Vector3(0,0,1);
		
		// Flattening without renormalising shortens the vector when the player looks up or down.
		// The ray cast is normalised, but the fallback is not: pitched 60° the length is 0.5, so
		// the fallback lands 4 units out instead of 8.
		directVector.y = 0;
		RaycastHit hit;
		Debug.Log("director:" + directVector);
		Ray ray1 = new Ray(player.transform.position,directVector);
		Vector3 emptyPosition ;
		// A hit returns the point on the obstacle's surface, so the target never goes past the
		// first wall.
		if (Physics.Raycast(ray1,out hit,maxDistance,1 << LayerMask.NameToLayer("World Collision"))) {
			emptyPosition =  hit.point;
			Debug.Log("HERE11111");						
		} else {
			emptyPosition = player.transform.position + (directVector * THROW_ZOMBIE_TARGET_START_DISTANCE);
			Debug.Log("HERE22222");
		}
		return emptyPosition;
	}
	
	/// <summary>
	/// The Vector2's y carries the world z. It returns true when any Zombie-tagged object lies
	/// within 0.5 of the point on both x and z; far zombies are collected first and removed from
	/// the copy afterwards.
	/// </summary>
	private bool isPositionInZombieRange(Vector2 position) {
		float error = 0.5f;
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		Debug.Log("Checking zombies:"+zombies.Length );
		List<GameObject> zombieList = new List<GameObject>(zombies);
		List<GameObject> farZombies = new List <GameObject>();
		foreach (GameObject zombie in zombieList) {
			if (Mathf.Abs(zombie.transform.position.x - position.x) > error || Mathf.Abs(zombie.transform.position.z - position.y) > error) {
				farZombies.Add(zombie);
			}	
		}
		
		foreach (GameObject p in farZombies) {
			zombieList.Remove(p);	
		}
		
		if (zombieList.Count > 0) {
			return true;	
		}
		
		return false;
	}
	
	//interface
	//===================================
	//self+
	//===================================
	public void OnZombieAttractTargetDie() {
		// Clearing the slot lets the next attract or self-destruct throw through; the handle tells
		// listeners the target is gone.
		zombieAttractTarget = null;
		if (updateZombieTargetHandle != null) {
			updateZombieTargetHandle();	
		}
	}
	
	
	
	public void showMissionWords(string[] words) {
		snipUIManager.showMissionWords(words);	
	}
	
	public void showWarningWord(string word) {
		snipUIManager.showWarningWord(word);	
	}
	
	public void setHealthText(float hp) {

	}
	
	//返回伤害接受百分比
	public int getDamageReceiveRate() {
		
		// Damage taken as a percentage of combined hit points and proof points, truncated by the
		// int cast.
		return (int)(player.damageHasReceived/(player.maximumHitPoints + player.currentMaxmumProofPoints) * 100);
	}
	
	//获取玩家生命值
	public int getHp() {
		return (int)player.hitPoints;	
	}
	
	//==================================================
	//  IPlayerState
	//==================================================
	public void OnPause() {
		
		// Setting timeScale to 0 also halts the WaitForSeconds coroutines for the freeze and the
		// large-head timers.
		Debug.Log("OnPause:" + Time.timeScale);
		Time.timeScale = 0f;
		musicSource.volume = 0f;
	}
	
	public void OnContinue() {
		Time.timeScale = 1f;
		// The volume is restored to the fixed 0.8, not to its value before pausing.
		musicSource.volume = BACKGROUND_MUSIC_VOLUME;
	}
	
	public void OnStartFire() {
		playerWeapons.OnStartFire ();
	}
	
	public void OnStopFire() {
		playerWeapons.OnStopFire ();
	}
	
	public void OnReload() {
		playerWeapons.OnReload ();
	}
	
	
	public void OnAim() {
		fPSPlayer.OnAim ();
	}
	
	public void OnSwipWeapon () {
		playerWeapons.OnSwapWeapon ();
	}
	
	
	public void OnUpdateHP(float healthRate,float proofRate){
		// These HUD relays skip a missing snipUIManager; OnHurt, SplashBlood, GotHurt and the
		// effect methods do not guard.
		if (snipUIManager != null)
			snipUIManager.OnUpdateHp (healthRate, proofRate);
	} 
	
	public void OnUpdateWeapon(string name) {
		if (snipUIManager != null)
			snipUIManager.OnUpdateWeapon (name);
	}
	
	public void OnUpdateWeaponFireRate(float fireRate){
		Debug.Log("updateWeaponFireRate:" + fireRate);
		if (snipUIManager != null)
			snipUIManager.OnChangeFireRate (fireRate);
	}
	
	public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip){
		if (snipUIManager != null)
			snipUIManager.OnUpdateAmmo (ammo, max,isInfinity,hasGoldenClip);
	}
	
	public void OnUpdateOil(float ammo,bool hasGoldenClip){
		if (snipUIManager != null)
			snipUIManager.OnUpdateOil (ammo, hasGoldenClip);
	}
	
	public void OnHurt(int hp){
		snipUIManager.OnHurt (hp);
	}
	
	//受到伤害出现血迹
	public void SplashBlood(){
		// Expects a SplashBloodController on the same GameObject as snipUIManager.
		snipUIManager.GetComponent<SplashBloodController> ().SplashBlood ();
	}
	
	public void OnUpdateSensitivity() {
		smoothMouseLook.OnUpdateSensitivity ();
	}
	
	/// <summary>
	/// Disables touch, shows the failure sign, hides the crosshair and weapon, then fades the music
	/// and plays the fail sound.
	/// </summary>
	public void ShowFailEffect() {
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowFailedSignObject ();
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playFailSound ();
	}
	
	public void ShowSuccessEffect() {
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowSuccessSignObject ();
		
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playSuccessSound ();
	}
	
	
	public void OnChangeWeapon(string name) {
		snipUIManager.OnChangeWeapon (name);
	}
	
	public void GotHurt(float angle) {
		snipUIManager.GotHurt (angle);
	}
	
	public AudioSource musicSource;
	public AudioSource missionEffectSource;
	private float lastAtmTime = 0f;
	
	private float lastBurnTime = 0f;

	/// <summary>
	/// Rate limiter: it returns true at most once per 5 s and stamps the time when it does. Because
	/// lastAtmTime starts at 0, the first true comes only after Time.time passes 5.
	/// </summary>
	public bool canAtmSound() {
		if ((Time.time - lastAtmTime > 5)) {
			lastAtmTime = Time.time;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same limiter with a 2 s window.
	/// </summary>
	public bool canGetBurnSound() {
		if ((Time.time - lastBurnTime > 2)) {
			lastBurnTime = Time.time;
			return true;
		}
		return false;
	}
	
	private const float BACKGROUND_MUSIC_VOLUME = 0.8f;
	private void playSuccessSound() {
		if (musicSource.volume > 0) {
			// iTween.AudioTo fades the music to volume 0 at pitch 1 over 0.5 s; the fade is
			// skipped when the music is already silent.
			iTween.AudioTo (musicSource.gameObject, 0f, 1f, .5f); 
		}
		
		if (GameSetting.GetInstance ().playerConfiguration.isSoundOn) {
			// The clip is loaded from Resources on every call, and only when sound is on.
			AudioClip missionSuccess = Resources.Load("audio/success",typeof(AudioClip)) as AudioClip;
			missionEffectSource.PlayOneShot(missionSuccess);
		}
	}
	private void playFailSound() {
		if (musicSource.volume > 0) {
			iTween.AudioTo (musicSource.gameObject, 0f, 1f, .5f); 
		}
		
		if (GameSetting.GetInstance ().playerConfiguration.isSoundOn) {
			AudioClip missionFail = Resources.Load("audio/fail",typeof(AudioClip)) as AudioClip;
			missionEffectSource.PlayOneShot (missionFail);
		}
		
	}
	
	
	public void OnGameExit() {
		// Saves the current weapon ammo through playerWeapons.
		playerWeapons.saveWeaponAmmo ();
	}
	public void updateWeaponAmmo() {
		playerWeapons.updateWeaponAmmo ();
	}
	
	public AudioSource headShootSource;
	
	public AudioClip[] scenMusic;
	public void updateMusicState() {
		// Call after toggling isMusicOn: it starts an idle source when music is enabled and stops
		// it otherwise.
		if (GameSetting.GetInstance ().playerConfiguration.isMusicOn) {
			if (!musicSource.isPlaying) {
				musicSource.Play();
			}
		} else {
			musicSource.Stop();	
		}
	}
	
	public bool showLuckAmmo {
		get {
			return playerWeapons.showLuckAmmo;
		}
	}
	
	public void ShowBit() {
		
		snipUIManager.ShowBit ();
	}
	
	public void ShowClaw(bool isLeft) {
		snipUIManager.ShowClaw (isLeft);
	}
	
	public int currentAmmo() {
		return playerWeapons.currentAmmo ();
	}
}
