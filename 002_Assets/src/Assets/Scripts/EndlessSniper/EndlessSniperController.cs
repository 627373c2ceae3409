/*
 * Drives the player in the endless sniper mode. It picks and activates the saved weapon, tracks
 * hit points plus a bullet-proof vest pool, and spends pack items: grenades, heal, time freeze,
 * head enlargement and a zombie lure. Every visible change goes to EndlessSniperUIManager. Start
 * reads GameSetting for the weapon, vest and music, and the later firing, zoom and ammo calls work
 * through the weapon behaviour chosen there. Damage arrives through ApplyDamage or ApplyDamageV2,
 * drains the vest before hit points, shakes the camera and calls Die once hit points reach zero.
 * Zombies read zombieMotionSpeed, headLargenRate and zombieAttractTarget, and the two Action
 * handles tell them when these change.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessSniperController : MonoBehaviour, IPlayerState, IStoryController, IZombieEnvironment {
	public float fadeTime;
	/// <summary>
	/// Serves both as the 20-degree cone in checkDamageSource and as a coefficient in the grenade
	/// flight-time formula.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_ANGLE = 20f;
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8f;
	public EndlessSniperUIManager endlessSniperUIManager;
	public EndlessSniperSFSM endlessSniperSFSM;
	/// <summary>
	/// Running total of each hit's full amount, including whatever the vest absorbed or dropped;
	/// getDamageReceiveRate turns it into a percentage.
	/// </summary>
	public float damageHasReceived; //character received damage
	/// <summary>
	/// Remaining vest points; Start sets it to -1 when no vest is equipped, and while it is above
	/// zero each hit goes to the vest instead of hit points.
	/// </summary>
	public float proofPoints;
	/// <summary>
	/// Denominator of the vest ratio sent to the UI, taken from the last entry of bulletProofs
	/// rather than from the equipped vest.
	/// </summary>
	public float maxmumProofPoints;
	/// <summary>
	/// The equipped vest's starting points, or 0 without one; used only to size the combined pool
	/// in getDamageReceiveRate.
	/// </summary>
	public float currentMaxmumProofPoints;	
	public float nonScopeFV;	
	/// <summary>
	/// Time stamps for the sound throttles in canAtmSound and canGetBurnSound; both start at 0.
	/// </summary>
	private float lastAtmTime;
	private float lastBurnTime;
	//zoom rate
	public float fvRate;	
	private EndlessSniperCameraController endlessSniperCameraController;
	
	[HideInInspector]
	public AudioSource audioSource;
    public AudioClip addHpAudio;
    public AudioClip timeFreezeAudio;
    public AudioClip headLargenAudio;
    public AudioClip zombieAttractTargetAudio;
	public AudioSource musicSource;
	public AudioSource missionEffectSource;
	public AudioSource headShootSource;
    public float lastUseItemTime;
	/// <summary>
	/// Last zoom fraction passed to OnUpdateFV, kept so changeToScopeMode can return to the same
	/// zoom after leaving the scope.
	/// </summary>
	private float currentFv;
	//zoom out back
	public EndlessSniperCameraKickBack endlessSniperCameraKickBack;
	
	
	private GameSetting setting;
	public bool isHeadLarge;
	
	/// <summary>
	/// Head scale read by zombies; Update eases it toward 1.7 while isHeadLarge is set and back
	/// toward 1 otherwise.
	/// </summary>
	public float headLargenRate {
		get;
		set;
	}
	/// <summary>
	/// 1 means normal zombie speed; timeFreeze drops it to 0.4 and recoverZombieMotionSpeed puts it
	/// back.
	/// </summary>
	public float zombieMotionSpeed {
		get;
		set;
	}
	/// <summary>
	/// Invoked after each change to zombieMotionSpeed so listeners can reread it; it may be null,
	/// so every call site checks first.
	/// </summary>
	public Action updatezombieMotionSpeedHandle {
		get;
		set;	
	}
	
	/// <summary>
	/// Invoked whenever zombieAttractTarget is set or cleared; may be null.
	/// </summary>
	public Action updateZombieTargetHandle {
		get;
		set;	
	}
	
	/// <summary>
	/// Only one lure exists at a time: throwZombieAttracTarget needs this to be null, and
	/// OnZombieAttractTargetDie clears it.
	/// </summary>
	public ZombieAttractTarget zombieAttractTarget {
		get;
		set;
	}	
	
    //BodyPosition
    public Vector3 position {
        // Reports the transform's position; the setter discards assignments.
        get { return transform.position;}
        set{} 
    }
	//blood lost
    public float hitPoints = 100;
    public float maximumHitPoints = 100;
    public int healthRecoverPoint = 100;
    /// <summary>
    /// Earliest Time.time at which another pain sound may play; -1 lets the first hit play one at
    /// once.
    /// </summary>
    private float gotHitTimer = -1;
    public AudioSource heartSource; //use when blood left is too low, play by loop
    public AudioClip painLittle;
    public AudioClip painBig;
	public AudioClip die;
    //<<blood lost
	
    public Color PainColor = new Color(.75f, 0, 0, .5f);
    //player enemy tag
    public string enemyTag {
        get { return "Player";}
        set{}
    }
    public GameObject levelLoadFadeObj;
    public EndlessSniperWeaponBehavior[] endlessSniperWeaponBehaviors;
    [HideInInspector]
    public EndlessSniperWeaponBehavior currentEndlessSniperWeaponBehavior;
	public AudioClip[] scenMusic;
	public UserWeapon weapon;
	public GameObject testObject;
    
    public bool lockUserBehaviour {
        get{return false;}
        set{}
    }

    public bool isOver {
        get {
            return hitPoints<=0;
        }
    }


    public float timeFreezeDuration = 10;
    public float headLargenTime = 10;
    void Start(){
        // Weapon index 2 selects the SVD; every other index falls back to the default sniper.
        string weaponName =  "Sniper";
        if( GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2 ){
            weaponName = "SVD";
        }
        weapon = GameSetting.GetInstance().weaponWithName(weaponName);
		// -1 marks no vest. If the equipped item id is empty or matches no entry it stays -1, and
		// when several entries match, the last one wins.
		proofPoints = -1;	
		maxmumProofPoints = GameSetting.GetInstance().weaponConfiguration.bulletProofs[GameSetting.GetInstance().weaponConfiguration.bulletProofs.Length-1].hp;
		string bulletProofItemId = GameSetting.GetInstance().playerConfiguration.bulletProof.itemId;
		if( bulletProofItemId.Length > 0 ){
			foreach( WeaponConfiguration.BulletProof bulletProof in GameSetting.GetInstance().weaponConfiguration.bulletProofs ){
				if( bulletProof.id == bulletProofItemId ){
					proofPoints = bulletProof.hp;
				}
			}
		}


        // A vest value of 0 or below counts as none for the damage-rate pool.
        if( proofPoints > 0 ){
			currentMaxmumProofPoints = proofPoints;
		}else{
            currentMaxmumProofPoints = 0;
		}
		
		// The fade object created here is told to fade from black over fadeTime.
		GameObject levelLoadFadeObjInstance =  Instantiate(levelLoadFadeObj) as GameObject;
		levelLoadFadeObjInstance.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, true);
        damageHasReceived = 0;
		
		zombieMotionSpeed = 1;
		headLargenRate = 1;
		endlessSniperCameraController = GetComponent<EndlessSniperCameraController>();
        setting = GameSetting.GetInstance();

        isHeadLarge = false;
		audioSource = audio;
		
		
		// One track is picked at random from scenMusic; updateMusicState plays it only if music is
		// enabled.
		musicSource.clip = scenMusic[UnityEngine.Random.Range(0,scenMusic.Length)];
		updateMusicState();
		

        //active weapon
        foreach (EndlessSniperWeaponBehavior endlessSniperWeaponBehavior in endlessSniperWeaponBehaviors)
        {
            // The behaviour whose GameObject name equals the weapon name becomes current, and all
            // others are deactivated. If none match, currentEndlessSniperWeaponBehavior stays null
            // and Fire does nothing.
            if (endlessSniperWeaponBehavior.gameObject.name == weapon.name)
            {
                currentEndlessSniperWeaponBehavior = endlessSniperWeaponBehavior;
                endlessSniperWeaponBehavior.gameObject.SetActive(true);
                Debug.Log("active weapon:" + weapon.name);
            }
            else
            {
                endlessSniperWeaponBehavior.gameObject.SetActive(false);
            }
        }
		
		endlessSniperUIManager.OnChangeWeapon(weapon.name);
		
		// Without a vest proofPoints is -1, so the vest ratio sent here is below zero.
		OnUpdateHP(hitPoints / maximumHitPoints, proofPoints/maxmumProofPoints);
		// The round starts unscoped, and the kick-back component gets the same field of view to
		// work from.
		Camera.main.fieldOfView = nonScopeFV;
		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;	
		
    }

	void Update(){
		// MoveTowards at one unit per second, so growing from 1 to 1.7, or shrinking back, takes
		// 0.7 seconds.
		headLargenRate = Mathf.MoveTowards(headLargenRate, isHeadLarge ? 1.7f : 1f, Time.deltaTime);
	}
	
	
	public void Fire(){
		if (currentEndlessSniperWeaponBehavior!=null)
		{
			currentEndlessSniperWeaponBehavior.Fire();
		}
	}
	
	/// <summary>
	/// fv is a zoom fraction. Mathf.Lerp clamps it to 0..1 and maps it between the weapon's minFV
	/// and maxFV; for example, minFV 10, maxFV 40 and fv 0.5 give a field of view of 25.
	/// </summary>
	public void OnUpdateFV(float fv){
		currentFv = fv;
		Camera.main.fieldOfView = Mathf.Lerp(currentEndlessSniperWeaponBehavior.minFV,currentEndlessSniperWeaponBehavior.maxFV,currentFv);
		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;
		if( endlessSniperCameraController != null ){
			endlessSniperCameraController.fvRate = currentFv;
		}
		
	}
	
	/// <summary>
	/// Returns true at most once every 5 seconds and restarts the window when it does. Because
	/// lastAtmTime starts at 0, no call succeeds until Time.time passes 5.
	/// </summary>
	public bool canAtmSound(){
        if (Time.time - lastAtmTime > 5)
        {
            lastAtmTime = Time.time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same throttle as canAtmSound, with a 2-second window.
    /// </summary>
    public bool canGetBurnSound()
    {
        if (Time.time - lastBurnTime > 2)
        {
            lastBurnTime = Time.time;
            return true;
        }
        return false;
    }
    
    public void showWarningWord(string word){
        endlessSniperUIManager.showWarningWord(word);
    }
	
	public bool showLuckAmmo {
		get {return currentEndlessSniperWeaponBehavior.showLuckAmmo;}
	}
	
     public int getHp()
    {
        return (int)hitPoints;
    }
    /// <summary>
    /// A time scale of 0 also holds WaitForSeconds, so the freeze and head-enlarge timers stop
    /// counting while paused.
    /// </summary>
    public void OnPause()
    {
		Debug.Log("OnPause:" + Time.timeScale);
        Time.timeScale = 0;
		musicSource.volume = 0;
    }

    public void OnContinue()
    {
        // Volume returns to a fixed 0.8, not to the level it had before pausing.
        Time.timeScale = 1;
		musicSource.volume = 0.8F;
    }

    public void OnGameExit()
    {
        currentEndlessSniperWeaponBehavior.saveWeaponAmmo();
    }

    public void OnStartFire()
    {
       Fire();
    }

    public void OnStopFire()
    {
        
    }
	
	public void OnReload(){
		currentEndlessSniperWeaponBehavior.reload();	
	}
	
	public void OnReloadUI(float duration){
		endlessSniperUIManager.OnReloadUI(duration);
	}

    public void OnAim()
    {
    }

    public int currentAmmo()
    {
        return currentEndlessSniperWeaponBehavior.ammo;
    }

    public void updateWeaponAmmo()
    {
        currentEndlessSniperWeaponBehavior.updateWeaponAmmo();

    }

    public void throwNormalGrenade()
    {
        // Shared half-second cooldown: any item used within 0.5 seconds of the previous item use
        // is ignored.
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        if (lockUserBehaviour)
        {
            return;
        }
        GameSetting setting = GameSetting.GetInstance();
        //check player has enough grenade;
        if (setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num > 0)
        {
            // The grenade is counted off and the pack saved before the object is spawned.
            lastUseItemTime = Time.time;
            setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num--;
            setting.save();
            //instance normal grenade
            GameObject grenadeObject = (GameObject) Instantiate(Resources.Load("Prefabs/grenades_1"), transform.position + transform.rotation * new Vector3(1, 1, 0), UnityEngine.Random.rotation);
            grenadeObject.GetComponent<Grenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
            grenadeObject.SetActive(true);
            GameObject weaponObject = GameObject.Find("FPS Weapons");
            if (weaponObject == null)
            {
                Debug.LogError("cannot find weaponObject");
            }
            // Force in the weapon's local frame: y is the upward push and z the forward push,
            // while x is derived from the flight time below.
            Vector3 targetForce = new Vector3(0, 30, 2000);
            // Flight-time estimate. With y at 30 and the weapon at height 1 it is 0.03 + sqrt(0.09
            // + 120)/10, about 1.13, so x becomes -1/1.13/0.02, about -44.
            float allTime = targetForce.y * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f*targetForce.y, 2) + THROW_ZOMBIE_TARGET_ANGLE * (5+weaponObject.transform.position.y)) / 10;
            targetForce.x = -1 / allTime / 0.02f;
            // The weapon object's rotation turns the local force into world space, so the throw
            // follows where the weapon points.
            Vector3 targetForceD = weaponObject.transform.rotation * targetForce;
            Debug.Log("orignalF :" + targetForce.x + " " + allTime);
            grenadeObject.rigidbody.AddForce(targetForceD);
        }
    }

    public void throwHighGrenade()
    {
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        // Uses the setting field filled in Start rather than a fresh local lookup.
        if (setting.GetPackItem(setting.weaponConfiguration.highGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num > 0)
        {
            lastUseItemTime = Time.time;
            setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num--;
            setting.save();
            GameObject grenadeObject = (GameObject)Instantiate(Resources.Load("Prefabs/grenades_2"), transform.position + transform.rotation * new Vector3(1, 1, 0), UnityEngine.Random.rotation);
            grenadeObject.GetComponent<HighGrenade>().damage = setting.weaponConfiguration.highGrenade.damage;
            grenadeObject.SetActive(true);
            GameObject weaponObject = GameObject.Find("FPS Weapons");
            if (weaponObject == null)
            {
                Debug.LogError("cannot find weaponObject");
            }
            // Ten times the normal grenade's upward push. With the weapon at height 1 the flight
            // time is 0.3 + sqrt(9 + 120)/10, about 1.44, so x is about -35.
            Vector3 targetForce = new Vector3(0, 300, 2000);
            float allTime = targetForce.y * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f * targetForce.y, 2) + THROW_ZOMBIE_TARGET_ANGLE * (5 + weaponObject.transform.position.y)) / 10;
            targetForce.x = -1 / allTime / 0.02f;
            Vector3 targetForceD = weaponObject.transform.rotation * targetForce;
            Debug.Log("orignalF :" + targetForce.x + " " + allTime);
            grenadeObject.rigidbody.AddForce(targetForceD);
        }
    }

    public void throwBurnGrenade()
    {
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        if (setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num > 0)
        {
            lastUseItemTime = Time.time;
            setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num--;
            setting.save();
            GameObject grenadeObject = (GameObject)Instantiate(Resources.Load("Prefabs/grenades_3"), transform.position + transform.rotation * new Vector3(1, 1, 0), UnityEngine.Random.rotation);
            grenadeObject.GetComponent<BurnGrenade>().damage = setting.weaponConfiguration.burnGrenade.damage;
            grenadeObject.SetActive(true);
            GameObject weaponObject = GameObject.Find("FPS Weapons");
            if (weaponObject == null)
            {
                Debug.LogError("cannot find weaponObject");
            }
            // Same arc and force as the high grenade.
            Vector3 targetForce = new Vector3(0, 300, 2000);
            float allTime = targetForce.y * 0.001f + Mathf.Sqrt(Mathf.Pow(0.01f * targetForce.y, 2) + THROW_ZOMBIE_TARGET_ANGLE * (5 + weaponObject.transform.position.y)) / 10;
            targetForce.x = -1 / allTime / 0.02f;
            Vector3 targetForceD = weaponObject.transform.rotation * targetForce;
            Debug.Log("orignalF :" + targetForce.x + " " + allTime);
            grenadeObject.rigidbody.AddForce(targetForceD);
        }
    }

    public void healthRecover()
    {
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        if (setting.GetPackItem(setting.weaponConfiguration.healthRecover.id) != null && setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num > 0)
        {
            if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
                audioSource.PlayOneShot(addHpAudio);
            }
            lastUseItemTime = Time.time;
            // HealPlayer clamps at maximumHitPoints and does nothing for a dead player, but the
            // item is still consumed on the next line.
            HealPlayer(healthRecoverPoint);
            setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num--;
            setting.save();
        }
    }

    public void timeFreeze()
    {
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        if (lockUserBehaviour)
        {
            return;
        }
        if (setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id) != null && setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num > 0)
        {
            // Acts only when speed is back at 1 or above. A second freeze during an active one
            // neither stacks nor spends an item, and it leaves the cooldown untouched.
            if (zombieMotionSpeed >= 1)
            {
                if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
                    audioSource.PlayOneShot(timeFreezeAudio);
                }
                lastUseItemTime = Time.time;
                zombieMotionSpeed = .4f;
                // Listeners hear of the slowdown right away; the coroutine restores speed after
                // timeFreezeDuration seconds.
                StartCoroutine(recoverZombieMotionSpeed());
                if (updatezombieMotionSpeedHandle != null)
                {
                    updatezombieMotionSpeedHandle();
                }
                setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num--;
                setting.save();
            }
        }
    }

    public void useHeadLargen()
    {
        if (Time.time - lastUseItemTime < 0.5f)
        {
            return;
        }
        if (lockUserBehaviour)
        {
            return;
        }
        if (setting.GetPackItem(setting.weaponConfiguration.headLargen.id) != null && setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num > 0)
        {
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                audioSource.PlayOneShot(headLargenAudio);
            }
            lastUseItemTime = Time.time;
            // Stopping by name before restarting resets the timer, so using the item again while
            // it is active gives a full headLargenTime from now.
            StopCoroutine("recoverZombieHeadLarger");
            StartCoroutine("recoverZombieHeadLarger");
            isHeadLarge = true;
            setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num--;
            setting.save();
        }
    }
    public void throwSelfDestructTarget()
    {
    }
    public void throwZombieAttracTarget()
    {
        // Also blocked during the first second after the level loads.
        if (Time.time - lastUseItemTime < 0.5f || Time.timeSinceLevelLoad < 1f)
        {
            return;
        }
        if (lockUserBehaviour)
        {
            return;
        }
        if (zombieAttractTarget == null && setting.getPackItemNum(setting.weaponConfiguration.zombieAttractTarget.id) > 0)
        {
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                audioSource.PlayOneShot(zombieAttractTargetAudio);
            }
            lastUseItemTime = Time.time;
            // findEmptyPosition gives a point up to 8 units ahead on the horizontal. The downward
            // ray then drops it onto World Collision geometry within Grenade.throwRange, lifted
            // 0.1 so it sits just above the surface.
            Vector3 startPosition = findEmptyPosition();
            RaycastHit hit;
            if (Physics.Raycast(new Ray(startPosition, new Vector3(0, -1, 0)), out hit, Grenade.throwRange, 1 << LayerMask.NameToLayer("World Collision")))
            {
                startPosition = hit.point + new Vector3(0, 0.1f, 0);
            }
            // Rotated on the horizontal plane so the lure faces the player.
            GameObject throwObject = (GameObject)Instantiate(Resources.Load("Prefabs/ZombieAttractTarget"), startPosition, Quaternion.LookRotation(new Vector3(transform.position.x - startPosition.x, 0, transform.position.z - startPosition.z)));
            throwObject.SetActive(true);
            zombieAttractTarget = throwObject.GetComponent<ZombieAttractTarget>();
            if (updateZombieTargetHandle != null)
            {
                updateZombieTargetHandle();
            }
            setting.GetPackItem(setting.weaponConfiguration.zombieAttractTarget.id).num--;
            setting.save();
        }
    }
    /// <summary>
    /// Started by timeFreeze. After timeFreezeDuration seconds of scaled time it restores normal
    /// speed and notifies listeners.
    /// </summary>
    IEnumerator recoverZombieMotionSpeed()
    {
        yield return new WaitForSeconds(timeFreezeDuration);
        zombieMotionSpeed = 1f;
        if (updatezombieMotionSpeedHandle != null)
        {
            updatezombieMotionSpeedHandle();
        }
    }

    /// <summary>
    /// Started and stopped by name from useHeadLargen; once the flag is cleared, Update eases
    /// headLargenRate back to 1.
    /// </summary>
    IEnumerator recoverZombieHeadLarger()
    {
        yield return new WaitForSeconds(headLargenTime);
        isHeadLarge = false;
    }


    /// <summary>
    /// Casts from the player along its forward direction flattened to the horizontal. Returns the
    /// first World Collision hit within 8 units, or the point 8 units ahead if nothing is hit.
    /// </summary>
    Vector3 findEmptyPosition() {
        float maxGrenadeRadius = 8f;
        Transform fpsPlayer = transform;
        Vector3 fpsLookingDirector = fpsPlayer.transform.rotation * new Vector3(0, 0, 1);
        fpsLookingDirector.y = 0f;
        Debug.Log("director:" + fpsLookingDirector);
        Ray ray = new Ray(fpsPlayer.transform.position, fpsLookingDirector);
        
        Vector3 outpoint;//outgrenade target position, or target position
        RaycastHit hit;
        if ( Physics.Raycast(ray, out hit, maxGrenadeRadius, 1<<LayerMask.NameToLayer("World Collision")) ) {
            outpoint = hit.point;
            Debug.Log("HERE11111");
        } else {
            outpoint = fpsPlayer.transform.position + fpsLookingDirector * (maxGrenadeRadius) ;
            Debug.Log("HERE22222");
        }
        
        return outpoint;

    }
    
    /// <summary>
    /// position carries world x in its x and world z in its y. Returns true if any Zombie-tagged
    /// object lies within 0.5 on both axes, a square box rather than a circle; the zombies outside
    /// it are collected first and then removed from the copied list.
    /// </summary>
    bool isPositionInZombieRange(Vector2 position) {
        float zombieTargetR = 0.5f;
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        Debug.Log("Checking zombies:" + zombies.Length);
        List<GameObject> zombieList = new List<GameObject>(zombies);
        List<GameObject> tempZombieList = new List<GameObject>();
        foreach (GameObject zombie in zombieList) {
            if (Mathf.Abs(zombie.transform.position.x - position.x) > zombieTargetR || Mathf.Abs(zombie.transform.position.z - position.y) > zombieTargetR) {
                tempZombieList.Add(zombie);
            }
        }
        foreach (GameObject tempZombie in tempZombieList) {
            zombieList.Remove(tempZombie);
        }
        if ( zombieList.Count > 0) {
            return true;
        }
        return false;
    
    }
    
    /// <summary>
    /// Clearing the reference lets throwZombieAttracTarget place a new lure, and listeners are told
    /// the target is gone.
    /// </summary>
    public void OnZombieAttractTargetDie() {
        zombieAttractTarget = null;
        if (updateZombieTargetHandle != null) {
            updateZombieTargetHandle();
        }
    }
    
    public void HealPlayer(float healAmt)
    {
        // A dead player cannot be healed.
        if (hitPoints <= 0) return;
        if ((hitPoints + healAmt) > maximumHitPoints)
            hitPoints = maximumHitPoints;
        else
            hitPoints += healAmt;		
        OnUpdateHP(hitPoints/maximumHitPoints,proofPoints/maxmumProofPoints); 
		// The looping heartbeat runs only while alive, below 30 percent health and with sound on;
		// any other case stops it. For example, 25 of 100 plays it and 35 stops it.
		if( (hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				heartSource.Play();
			}
		}else{
			heartSource.Stop();
		}
		
    }

    /// <summary>
    /// Routes to ApplyDamageV2 with the left flag, so the camera jerks according to that side.
    /// </summary>
    public void ApplyDamageFromLeft(Damage d)
    {
        ApplyDamageV2(d,true);

    }

    public void ApplyDamageFromRight(Damage d)
    {
        ApplyDamageV2(d,false);
    }

    /// <summary>
    /// Unlike ApplyDamageV2, this path also shows the bite effect for dog and flying-zombie
    /// sources.
    /// </summary>
    public void ApplyDamage(Damage d)
    {
        
		
		float amount = d.damage;
        if (hitPoints <= 0) return; //if character died, return.
		// Zombies give their body position for the hit direction; other sources use their
		// transform position.
		if( d.target != null && d.target is Component) {
			if(d.target is FSMZombieAI){
				checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
			}else{
				checkDamageSource(((Component)d.target).transform.position);
			}
			if( d.target is FSMDogAI || d.target is FSMFlyZombieAI ){
				ShowBit();
			}
		}
		int painKickUpAmt = 0; //dmg recieved or threat parameter calculate how many up rotation value will be
        int painKickSideAmt = 0; //dmg recieved or threat parameter calculate how many left/right rotation value will be
        Quaternion targetRotation; //place holder for where we want to move the camera to as a reaction to being hit
		// The vest takes the whole hit while it has points left, and any excess is dropped: a vest
		// at 10 hit for 25 ends at 0 with hit points unchanged.
		if( proofPoints >0 ){
		    proofPoints -= amount;
            if (proofPoints < 0) {
                proofPoints = 0;
            }
		}else{
			hitPoints -= amount; //-damage
		}
		damageHasReceived += amount;
		// Passed as a whole percent; for example, 45 of 100 hit points gives 45.
		OnHurt((int)((hitPoints/maximumHitPoints)*100));
        
        //Damage Pain HighLight
        if (Time.time > gotHitTimer)
        {
            // Pain sound plays only if both clips are set. The big one plays below 40 hit points
            // or for hits over 30, and the next sound is held back for 0.5 to 0.75 seconds.
            if (painBig && painLittle)
            {
                if (hitPoints < 40 || amount > 30)
                {
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
						AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
					}
                    gotHitTimer = Time.time + UnityEngine.Random.Range(.50f, .75f);
                }
                else
                {
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
						AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
					}
                    gotHitTimer = Time.time + UnityEngine.Random.Range(.50f, .75f);
                }
            }
        }

        //Other
        painKickUpAmt = UnityEngine.Random.Range(100,-100);
        // Kicks between 0 and 50 in either direction are pushed out to 50, so each hit moves the
        // camera noticeably.
        if (painKickUpAmt < 50 && painKickUpAmt > 0)
            painKickUpAmt = 50;
        if (painKickUpAmt < 0 && painKickUpAmt > -50)
            painKickUpAmt = -50;
        painKickSideAmt = UnityEngine.Random.Range(70,-70);
        if (painKickSideAmt < 50 && painKickSideAmt > 0)
            painKickSideAmt = 50;
        if (painKickSideAmt < 0 && painKickSideAmt > -50)
            painKickSideAmt = -50;   
        // The kick is subtracted from the current local angles, but only 8 percent of the way to
        // that target is used, eased over 0.2 seconds.
        targetRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));     
        //move camera to new rotation
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", Quaternion.Slerp(Camera.main.transform.localRotation, targetRotation, 0.08f).eulerAngles, "islocal", true, "time", 0.2F, "easetype", iTween.EaseType.easeOutQuint));

        // Die runs before the final HP update, so the UI still receives the zero ratio afterward;
        // later hits return early because hitPoints is no longer positive.
        if (hitPoints <= 0)
        {
            Die();
        }
		//update Hp
		OnUpdateHP(hitPoints/maximumHitPoints,proofPoints/maxmumProofPoints);
		if( (hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				heartSource.Play();
			}
		}else{
			heartSource.Stop();
		}
    }
	/// <summary>
	/// isLeftAttack chooses the direction of the camera jerk; otherwise this matches ApplyDamage
	/// without the bite effect.
	/// </summary>
	public void ApplyDamageV2(Damage d,bool isLeftAttack){
		float amount = d.damage;
        if (hitPoints <= 0) return; //if character died, return.
		if( d.target != null && d.target is Component) {
			if(d.target is FSMZombieAI){
				checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
			}else{
				checkDamageSource(((Component)d.target).transform.position);
			}
		}	
        
		int painKickUpAmt = 0; //dmg recieved or threat parameter calculate how many up rotation value will be
        int painKickSideAmt = 0; //dmg recieved or threat parameter calculate how many left/right rotation value will be
        Quaternion targetRotation; //place holder for where we want to move the camera to as a reaction to being hit
		if( proofPoints >0 ){
		    proofPoints -= amount;
            if (proofPoints < 0) {
                proofPoints = 0;
            }
		}else{
			hitPoints -= amount; //-damage
		}
		damageHasReceived += amount;
		OnHurt((int)((hitPoints/maximumHitPoints)*100));

        //Damage Pain HighLight
        
        if (Time.time > gotHitTimer)
        {
            if (painBig && painLittle)
            {
                if (hitPoints < 40 || amount > 30)
                {
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
						AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
					}
                    gotHitTimer = Time.time + UnityEngine.Random.Range(.50f, .75f);
                }
                else
                {
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
						AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
					}
                    gotHitTimer = Time.time + UnityEngine.Random.Range(.50f, .75f);
                }
            }
        }

        //Other
        painKickUpAmt = UnityEngine.Random.Range(100,-100);
        if (painKickUpAmt < 50 && painKickUpAmt > 0)
            painKickUpAmt = 50;
        if (painKickUpAmt < 0 && painKickUpAmt > -50)
            painKickUpAmt = -50;
        painKickSideAmt = UnityEngine.Random.Range(70,-70);
        if (painKickSideAmt < 50 && painKickSideAmt > 0)
            painKickSideAmt = 50;
        if (painKickSideAmt < 0 && painKickSideAmt > -50)
            painKickSideAmt = -50;   
		//touch blood head to right up or left up
		if(!isLeftAttack){
			// The random kicks above are replaced here: pitch 0 to 50, and yaw 50 to 70 with its
			// sign chosen by the side of the attack.
			painKickUpAmt = UnityEngine.Random.Range(0,-50);
        	painKickSideAmt = UnityEngine.Random.Range(70,50); 
		}else{
			painKickUpAmt = UnityEngine.Random.Range(0,-50);
        	painKickSideAmt = UnityEngine.Random.Range(-70,-50);	
		}
		
        targetRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));     
        //move camera to new rotation
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", Quaternion.Slerp(Camera.main.transform.localRotation, targetRotation, 0.08f).eulerAngles, "islocal", true, "time", 0.2F, "easetype", iTween.EaseType.easeOutQuint));

        if (hitPoints <= 0)
        {
            Die();
        }
        //update Hp
        OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);
		
		
		if( (hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				heartSource.Play();
			}
		}else{
			heartSource.Stop();
		}
	}
	
	/// <summary>
	/// Both values are fractions for the UI bars: hit points over maximumHitPoints and vest points
	/// over maxmumProofPoints.
	/// </summary>
	public void OnUpdateHP(float healthRate,float proofRate){
        endlessSniperUIManager.OnUpdateHp(healthRate,proofRate);
	}
	
    /// <summary>
    /// Shows a UI direction indicator only for hits from outside a 20-degree cone ahead; the blue
    /// debug line marks the source for 3 seconds.
    /// </summary>
    void checkDamageSource(Vector3 v) {
        // Direction to the damage source in the camera's local frame.
        Vector3 fromEnemy2PlayerLocal = Camera.main.transform.InverseTransformDirection(v - Camera.main.transform.position);
        // Euler angles of the rotation from that direction to straight ahead. Values above 180 are
        // folded to 360 minus the value, so each axis reads 0 to 180 degrees off centre.
        Vector3 orientations = Quaternion.FromToRotation(fromEnemy2PlayerLocal, new Vector3(0, 0, 1)).eulerAngles;

        if ( orientations.x > 180) {
            orientations.x = 360 - orientations.x;
        }
        if (orientations.y > 180) {
            orientations.y = 360 - orientations.y;
        }
        if (orientations.x > THROW_ZOMBIE_TARGET_ANGLE || orientations.y > THROW_ZOMBIE_TARGET_ANGLE ) 
        {
            //If the direction is not within 20 degrees of the player's forward
            var quaternionToZombeiHead = Quaternion.FromToRotation(fromEnemy2PlayerLocal, new Vector3(1, 0, 0));
            // Angle from local left of the source projected onto the screen plane, mirrored below
            // the horizon, then shifted and negated. A source on the right gives 180 and then -90,
            // one on the left gives 0 and then 90, one above gives 0, and one below gives 270 and
            // then -180.
            float hurtAngle = Vector3.Angle(Vector3.left, new Vector3(fromEnemy2PlayerLocal.x, fromEnemy2PlayerLocal.y, 0));
            if (fromEnemy2PlayerLocal.y < 0)
            {
                hurtAngle = 360 - hurtAngle;
            }
            hurtAngle = hurtAngle - 90;//calculate the position of fromEnemy2PlayerLocal from right-horizontal
            hurtAngle = -hurtAngle;//calculate the position of fromEnemy2PlayerLocal from left-horizontal
            Debug.Log("checkDamageSource:" + fromEnemy2PlayerLocal);
            GotHurt(hurtAngle);
        }
        Debug.DrawLine(v, Camera.main.transform.position, Color.blue, 3);
    }

    public void GotHurt(float angle) {
        endlessSniperUIManager.GotHurt(angle);
    }
	
	public void OnHurt(int hp){
		endlessSniperUIManager.OnHurt(hp);
	}
	
	
    /// <summary>
    /// Reached only from the damage paths once hit points fall to zero: it plays the death sound,
    /// starts a fade, reports failure and freezes the player.
    /// </summary>
    void Die() {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);
        }
		Instantiate(levelLoadFadeObj);
		// The object named Story receives OnMissionFailed.
		GameObject.Find("Story").SendMessage("OnMissionFailed");

        // Disables every MonoBehaviour on this object and its children except iTween instances, so
        // the camera tweens in playDieAnime still run while player updates stop.
        Component[] monoBehaviourObjects = transform.gameObject.GetComponentsInChildren<MonoBehaviour>();
        foreach (Component component in monoBehaviourObjects)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b && !(b is iTween))
            {
                b.enabled = false;
            }
        }
        StartCoroutine(playDieAnime());
        
        endlessSniperUIManager.hideEndlessSniper();
    }
    /// <summary>
    /// After half a second the camera sinks 1.5 units and slides 1.5 sideways over 1.5 seconds;
    /// half a second later it rolls to 100 degrees over 1 second.
    /// </summary>
    IEnumerator playDieAnime() {
        int painKickUpAmt = 0; //dmg recieved or threat parameter calculate how many up rotation value will be
        int painKickSideAmt = 0; //dmg recieved or threat parameter calculate how many left/right rotation value will be
        Quaternion targetRotation; //place holder for where we want to move the camera to as a reaction to being hit
        painKickUpAmt = UnityEngine.Random.Range(100,-100);
        if (painKickUpAmt < 50 && painKickUpAmt > 0)
            painKickUpAmt = 50;
        if (painKickUpAmt < 0 && painKickUpAmt > -50)
            painKickUpAmt = -50;
        painKickSideAmt = UnityEngine.Random.Range(100,-100);
        if (painKickSideAmt < 50 && painKickSideAmt > 0)
            painKickSideAmt = 50;
        if (painKickSideAmt < 0 && painKickSideAmt > -50)
            painKickSideAmt = -50;   
        targetRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));     
        yield return new WaitForSeconds(0.5f);

        // One random sign shared by the slide and the roll, so both go to the same side.
        float r = (UnityEngine.Random.Range(0, 2) == 0) ? -1f : 1f;
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash(
                    "position", Camera.main.transform.position + new Vector3(0,-1.5f,  1.5f*r),
                    "time", 1.5f,
                    "easetype", iTween.EaseType.easeInQuad));
		
        yield return new WaitForSeconds(0.5f);


        iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
                    "rotation", new Vector3(-40, 0, 100*r),  
                    "islocal", true, 
                    "time", 1f,
                    "easetype", iTween.EaseType.easeInQuad));
        Debug.Log("Die Anime:" + Camera.main.gameObject.name);
    }

    public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip){
        endlessSniperUIManager.OnUpdateAmmo(ammo, max, isInfinity, hasGoldenClip);
    }

    public void SplashBlood() {
        endlessSniperUIManager.GetComponent<SplashBloodController>().SplashBlood();
    }

    public void OnStartReloading(float time) {
    }

    void playFailSound() {
        // Fades the music to 0 over 0.5 seconds only while it is audible; the fail clip is loaded
        // from Resources on each call.
        if (musicSource.volume > 0) {
            iTween.AudioTo(musicSource.gameObject, 0, 1, 0.5f);
        }
		
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			missionEffectSource.PlayOneShot(Resources.Load("audio/fail", typeof(AudioClip)) as AudioClip);
		}
    }
	
	public void updateMusicState() {
		if( GameSetting.GetInstance().playerConfiguration.isMusicOn ){
			// Avoids restarting the track when it is already playing.
			if( !musicSource.isPlaying ) {
				musicSource.Play();
			}
		}else{
			musicSource.Stop();
		}
	}
	
	/// <summary>
	/// Tweens the field of view over 0.3 seconds; fvRate 0 tells the camera controller the scope is
	/// off.
	/// </summary>
	public void changeToNonScopeMode() {
		TweenFOV.Begin(Camera.main.gameObject, 0.3f, nonScopeFV);
		endlessSniperCameraKickBack.fov = nonScopeFV;
		if( endlessSniperCameraController != null ){
			endlessSniperCameraController.fvRate = 0;
		}
	}
	
	public void changeToScopeMode() {
		// Returns to the zoom last set by OnUpdateFV, tweened over 0.3 seconds like the unscoped
		// switch.
		float fv = Mathf.Lerp(currentEndlessSniperWeaponBehavior.minFV,currentEndlessSniperWeaponBehavior.maxFV,currentFv);
		TweenFOV.Begin(Camera.main.gameObject, 0.3f, fv);
		endlessSniperCameraKickBack.fov = fv;
		if( endlessSniperCameraController != null ){
			endlessSniperCameraController.fvRate = currentFv;
		}
	}
	
	public void OnUpdateWave(int wave){
		endlessSniperUIManager.updateWave(wave);
	}

	public void ShowBit(){
		endlessSniperUIManager.ShowBit();
	}
	/// <summary>
	/// Percent of the combined pool; for example, 75 damage with 100 hit points and a 50-point vest
	/// gives 50.
	/// </summary>
	public int getDamageReceiveRate(){
		return (int)(damageHasReceived /  (maximumHitPoints + currentMaxmumProofPoints)  * 100);
	}
	
	public void ShowFailEffect(){
	}
    
    /// <summary>
    /// Checks every live Zombie-tagged object. If any lies within fieldOfView minus 5 degrees of
    /// straight ahead in yaw, it returns null; otherwise it returns the angles of all live zombies
    /// sorted by yaw.
    /// </summary>
    public Vector3[] zombieEularOutFOV() {
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        List<GameObject> tempZombieList = new List<GameObject>(zombies);
        List<Vector3> eulerAnglesList = new List<Vector3>();
        foreach (GameObject tempZombie in tempZombieList) {
            if (tempZombie.GetComponent<FSMZombieAI>().isLive == false ) {
                continue;
            }
            // Angles of the rotation from the zombie's direction to the camera's forward, so y is
            // the yaw offset on a 0 to 360 scale.
            Quaternion zombieEular = Quaternion.FromToRotation(tempZombie.transform.position - Camera.main.transform.position, Camera.main.transform.rotation * new Vector3(0,0,1));
            Vector3 euler = zombieEular.eulerAngles;
            if ( !(euler.y < Camera.main.fieldOfView-5 || euler.y > 360 - Camera.main.fieldOfView+5)){
                eulerAnglesList.Add(zombieEular.eulerAngles);
                continue;
            }
            return null;
        }
        eulerAnglesList.Sort(compareVector3);
        return eulerAnglesList.ToArray();
    }
    
    /// <summary>
    /// Sort key for zombieEularOutFOV: ascending yaw.
    /// </summary>
    public static int compareVector3(Vector3 v1,Vector3 v2){
        return v1.y.CompareTo(v2.y);
    }
    
    public float goldRate(){
        return 1;
    }
	
	/// <summary>
	/// The gold amount goes both to the UI display and to the state machine's tally.
	/// </summary>
	public void addHeadShot(int gold){
		endlessSniperUIManager.ShowHeadShot(gold);
		endlessSniperSFSM.addHeadShot(gold);
	}
	public GameObject currentStoryGameObject {
		get{return null;}
	}
}
