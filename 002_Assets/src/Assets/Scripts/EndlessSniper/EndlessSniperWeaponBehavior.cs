/*
 * Drives one firearm in the endless sniper mode. Start copies damage, fire rate, spread, reload
 * rate and clip and ammo counts from the matching UserWeapon in GameSetting, applies the golden
 * clip and golden bullet perks, and pushes the counts to EndlessSniperController.OnUpdateAmmo.
 * Fire spends a round, plays sound and flash, kicks the camera and starts startTryingFire. That
 * coroutine steps a curved bullet path with raycasts, calls HitObject on impact, and keeps the
 * shooting flag set until fireRate has passed, then reloads an empty clip. reload and startReload
 * share the shooting and reloading flags so firing and reloading never overlap, and Update fades
 * the muzzle flash.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperWeaponBehavior : MonoBehaviour
{
	public bool isDebug;

	public bool isMainWeapon;

	public bool mobileShoot;
	public bool haveWeapon;

	// Calculations: Rate of fire
	private bool canShoot = true;

	[HideInInspector]
	public bool shooting;
	[HideInInspector]
	public bool sprintAnimState;
	[HideInInspector]
	public bool sprintState;

	// Calculations: Recoil
	public float bulletSpeed = 10f;
	private float recoveryTime;
	private float horizontal;
	private float vertical;
	public float shotSpread;
	private float shotSpreadAmt;
	public float range = 100f;
	/// <summary>
	/// Minimum seconds per shot; startTryingFire waits out whatever part of it the bullet's flight
	/// has not already used before clearing shooting.
	/// </summary>
	public float fireRate = 0.097f;
	/// <summary>
	/// Start scales this by userWeapon.minfireRate / userWeapon.fireRate, e.g. 1 * 0.1 / 0.2 = 0.5
	/// for a weapon firing at half its fastest rate.
	/// </summary>
	public float fireAnimSpeed = 1f;
	public int damage = 10; 
	public LayerMask bulletMask = 0;
	
	// Calculations: Clip
	public int bulletsPerClip = 30;
	private int bulletsNeeded;
	/// <summary>
	/// Rounds in the current clip; ammo below is the reserve outside the clip, and the two together
	/// make up the stored restAmmo.
	/// </summary>
	public int bulletsLeft;
	private int bulletsReloaded;
	private bool reloading;
	public int bulletsToReload = 50;
	public int ammo = 150;
	public int maxAmmo = 999;
	
	// Calculations: Reload
	public float reloadTime = 1.75f;
	public float reloadRate = 1f;
	
	// Calculations: Flashes
	public Renderer muzzleFlash;
	/// <summary>
	/// Alpha lost per second in Update; Start resets it to 3.5.
	/// </summary>
	private float muzzleFlashReduction = 6.5f;
	/// <summary>
	/// Working copy of the flash material's _TintColor: read in Start, alpha set by MuzzFlash,
	/// faded and written back in Update.
	/// </summary>
	[HideInInspector] public Color muzzleFlashColor = new Color(1,1,1,0); //don't remove hide inspector!
	public ParticleEmitter hitSpark; // Blood hit
	public ParticleEmitter fastSmokeParticles; // Concrete hit
	public ParticleEmitter slowSmokeParticles; // Concrete hit
	
	// Bullet Decals Array
	public GameObject[] BulletMarkObj;
	

	// AudioClips
	public AudioClip fireSnd;
	public AudioClip reloadSnd;
	public AudioClip reloadLastSnd;
	public AudioClip noammoSnd;
	public AudioClip readySnd;
	public AudioClip[] hitSounds;


	/// <summary>
	/// Each perk is on when the player configuration holds a non-empty item id for it.
	/// </summary>
	private bool hasGoldenClip;
	private bool hasGoldenBullet;

	private static bool allowNoAnimation = true;
	
	public EndlessSniperController endlessSniperController;
	
	public GameObject bigBloodObject;
	public GameObject midBloodObject;
	public GameObject smallBloodObject;
	
	public bool isThumpGun;
	public GameObject thumpEffect;
	public float thumpBurstRadius = 1f;
	
	private UserWeapon userWeapon;
	
	/// <summary>
	/// Shared container for hit blood effects; HitObject counts its children to cap how many exist
	/// at once.
	/// </summary>
	private GameObject bloodParent;
	
	public float minFV;
	public float maxFV;
	
	void Start()
	{
		// Found by name so every weapon shares one container, and created on first use.
		bloodParent = GameObject.Find("bloodParent");
		if (bloodParent == null) {
			bloodParent = new GameObject ("bloodParent");
		}
		
		if (GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0) {
			hasGoldenBullet = true;
		}else{
			hasGoldenBullet = false;
		}
		if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0) {
			hasGoldenClip = true;
		}else{
			hasGoldenClip = false;
		}
		
		userWeapon = GameSetting.GetInstance ().weaponWithName (gameObject.name);
		if (userWeapon != null) {

			damage = userWeapon.damage;

			// Must run before fireRate is overwritten on the next line, since it divides by the
			// new rate.
			fireAnimSpeed = fireAnimSpeed*userWeapon.minfireRate/userWeapon.fireRate;
			fireRate =userWeapon.fireRate;
			
			Debug.Log ("Setup Weapon:"+userWeapon.name);
			shotSpread = userWeapon.acc;
			
			reloadRate = userWeapon.reloadRate;

			// Clip data is taken only when the stored clip size is positive; restAmmo counts clip
			// plus reserve, so the clip is filled from it first, e.g. restAmmo 45 with clip 30
			// gives 30 in the clip and 15 in reserve, while restAmmo 20 gives 20 and 0.
			if (userWeapon.ammo > 0) {
				bulletsPerClip = userWeapon.ammo;
				
				ammo = userWeapon.restAmmo;
				
				// Golden clip replaces the stored total with 999 before the clip is filled,
				// leaving 969 in reserve for a 30-round clip.
				if(hasGoldenClip){
					ammo = 999;
				}
				
				if (ammo >= bulletsPerClip) {
					bulletsLeft = bulletsPerClip;
					ammo -= bulletsPerClip;
				} else {
					bulletsLeft = ammo;
					ammo = 0;
				}
				
				bulletsToReload = bulletsPerClip;
			}
			
			// Main weapon, second weapon (promoted to main when no main weapon is set), or not
			// owned.
			if (userWeapon == GameSetting.GetInstance ().mainWeapon) {
				haveWeapon = true;
				isMainWeapon = true;
			} else if (userWeapon == GameSetting.GetInstance ().secondWeapon) {
				haveWeapon = true;
				isMainWeapon = false;
				
				if(GameSetting.GetInstance().mainWeapon == null){
					isMainWeapon = true;
				}
			}else{
				haveWeapon = false;
				isMainWeapon = false;
			}

		} else {
			Debug.Log("Cannot find weapon:"+gameObject.name);
		}
		
		// Debug mode forces the weapon to be owned and main whatever GameSetting says.
		if (isDebug) {
			haveWeapon = true;
			isMainWeapon = true;
		}
		
		// The flash renderer comes from the UI manager, picked by this GameObject's name; other
		// names keep the inspector value.
		if (this.gameObject.name == "Sniper") {
			muzzleFlash = endlessSniperController.endlessSniperUIManager.muzzleFlashSniper;
			
		} else if (this.gameObject.name == "SVD") {
			muzzleFlash = endlessSniperController.endlessSniperUIManager.muzzleFlashSVD;
		}
		if (muzzleFlash != null) {
			muzzleFlash.enabled = false;
			muzzleFlashColor = muzzleFlash.renderer.material.GetColor ("_TintColor");
		}
		
		// The clamps keep the counts in range even when no UserWeapon was found and inspector
		// values stand.
		bulletsLeft = Mathf.Clamp (bulletsLeft, 0, bulletsPerClip);
		
		muzzleFlashReduction = 3.5f;
		shotSpreadAmt = shotSpread;
		ammo = Mathf.Clamp (ammo, 0, maxAmmo);
		bulletsToReload = Mathf.Clamp (bulletsToReload, 0, bulletsPerClip);

		GameObject bulletControllerObject = null;
		// One BulletController is shared by name, created at the origin if absent.
		bulletControllerObject = GameObject.Find ("BulletController");
		if (bulletControllerObject == null) {
			bulletControllerObject = new GameObject ("BulletController");	
			bulletControllerObject.transform.position = new Vector3 (0, 0, 0);
			bulletControllerObject.transform.rotation = Quaternion.identity;
			bulletControllerObject.AddComponent<BulletController> ();
		}
		bulletController = bulletControllerObject.GetComponent<BulletController> ();
		
		if (this.gameObject.name != "electricSaw") {
			endlessSniperController.OnUpdateAmmo (this.bulletsLeft, this.ammo, false, hasGoldenClip);
		}
		
	}
	
	/// <summary>
	/// Refreshes the ammo display every time the weapon is enabled; Unity runs OnEnable before
	/// Start, so on the first enable this shows inspector values until Start pushes the loaded
	/// ones.
	/// </summary>
	void OnEnable(){
		firstGetIntoFireMode = true;
		
		endlessSniperController.OnUpdateAmmo (this.bulletsLeft, this.ammo, false, hasGoldenClip);
	}
	
	/// <summary>
	/// Random roll about the view axis and an alpha of 0.4 to 0.5 make each flash look different;
	/// Update then fades it out.
	/// </summary>
	void MuzzFlash() {
		if (muzzleFlash) {
			muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
			muzzleFlash.enabled = true;
			muzzleFlashColor.a = Random.Range(0.4f,0.5f);
		}
	}
	
	/// <summary>
	/// Stores clip plus reserve as restAmmo except under the golden clip, whose 999 reserve would
	/// otherwise be saved; the settings are saved either way.
	/// </summary>
	public void saveWeaponAmmo(){
		UserWeapon userWeapon = GameSetting.GetInstance ().weaponWithName (gameObject.name);
		if (userWeapon != null && !hasGoldenClip) {
			userWeapon.restAmmo = this.bulletsLeft + this.ammo;
		}
		
		GameSetting.GetInstance ().save ();
	}
	
	/// <summary>
	/// Rebuilds the reserve from the stored total minus what is in the clip, e.g. restAmmo 50 with
	/// 10 loaded gives 40, floored at 0; the reserve is set before reload is called because reload
	/// does nothing without reserve.
	/// </summary>
	public void updateWeaponAmmo(){
		if (userWeapon != null && userWeapon.ammo > 0) {
			bulletsPerClip = userWeapon.ammo;
			
			ammo = userWeapon.restAmmo-bulletsLeft;
			if (ammo < 0) {
				ammo = 0;
			}
			
			if(this.bulletsLeft <= 0){
				reload();
			}
			
			bulletsToReload = bulletsPerClip;
		}
		
		endlessSniperController.OnUpdateAmmo (this.bulletsLeft, this.ammo, false, hasGoldenClip);
	}
	
	// For Fire Animation:
	public void Fire() {

		// Guard order matters: with nothing left anywhere a no-ammo click plays; an empty clip
		// with reserve returns silently; a shot in flight or a reload in progress also blocks
		// firing.
		if (ammo <= 0 && bulletsLeft <= 0) {
			AudioSource weaponFx = endlessSniperController.audioSource;
			weaponFx.volume = 1;
			weaponFx.pitch = 1;
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
				weaponFx.PlayOneShot(noammoSnd, 1/weaponFx.volume);

			return;	
		}

		if (bulletsLeft <= 0) {
			return;
		}

		if (shooting) {
			return;
		}
		// Shooting while reloading makes kits bug
		if (reloading) {
			return;
		}
		
		// General:
		shooting = true;
		bulletsLeft--;	
		
		// The stored total is decremented per shot so a later save or updateWeaponAmmo stays in
		// step; golden clip shots are not counted.
		if (!hasGoldenClip && userWeapon != null) userWeapon.restAmmo--;
		endlessSniperController.OnUpdateAmmo (this.bulletsLeft, this.ammo, false, hasGoldenClip);
		
		AudioSource weaponFxNew = endlessSniperController.audioSource;
		
		// Pitch follows Time.timeScale so shots sound lower in slow motion; the volume scale
		// divides by the source volume to offset it.
		weaponFxNew.pitch = Random.Range(0.96f*Time.timeScale,1*Time.timeScale);
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			weaponFxNew.PlayOneShot(fireSnd, 0.9f/weaponFxNew.volume);

		Debug.Log("StartCoroutine:"+gameObject.activeSelf);

		// Muzzle Flash:
		MuzzFlash();
		
		StartCoroutine(startTryingFire ());		
		
		// Recoil: the camera pitches to -3 degrees with a random yaw of up to 1 degree and widens
		// its field of view by 5 over 0.1 s.
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", new Vector3(-3f,Random.Range(-1f,1f),0f), "islocal",true, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuint));
		 
		TweenFOV.Begin (Camera.main.gameObject, 0.1f, (Camera.mainCamera.fieldOfView+5));
	}
	
	/// <summary>
	/// The local spread of 0.001 hides the field; the offset is added to (0,0,1) plus forward, so
	/// the aim is about (x, y, 2) and barely moves.
	/// </summary>
	IEnumerator startTryingFire() {
		
		float shotSpreadAmt = 0.001f;

		float tvx = (1 - 2 * Random.value) * shotSpreadAmt;
		float tvy = (1 - 2 * Random.value) * shotSpreadAmt;
		float tvz = 1f;
		
		Vector3 direction = Camera.main.transform.TransformDirection(new Vector3 (tvx, tvy, tvz) + Vector3.forward);
		Debug.DrawRay (Camera.main.transform.position, direction * 100f, Color.green, 2f);
		
		float timeAlreadyPass = 0;
		float time = 0.1f;
		// Checks at time 0.1, 0.3, 0.5, 0.7 and 0.9, 0.2 s apart; each raycast runs from the
		// camera along the straight aim but only as far as the distance the bullet would have
		// covered under gravity by then, e.g. with bulletSpeed 10 aimed straight ahead the last
		// check reaches about 9.9 units, and anything farther is never hit.
		while(time < 1.0F){
			Vector3 v = direction.normalized * bulletSpeed;
			float sx = v.x * time;
			float sy = v.y * time + 10f * time * time *0.5f;
			float sz = v.z * time;
			Vector3 realDirection = new Vector3(sx,sy,sz);
			float range = realDirection.magnitude;
			
			RaycastHit hit;
			if (Physics.Raycast (Camera.main.transform.position, direction, out hit, range, bulletMask)) {
				HitObject(hit, direction);
				Debug.Log("HitObject:"+time);
				break;
			}
			
			timeAlreadyPass += 0.2f;
			yield return new WaitForSeconds (0.2f);
			
			time += 0.2f;
		}
		
		Debug.Log("startTryingFire:"+timeAlreadyPass+" "+fireRate);
		// Tops the delay up to fireRate: a hit on the first check waits the full 0.097 s, while
		// five misses have already spent 1.0 s and wait no more.
		if(timeAlreadyPass < fireRate){
			yield return new WaitForSeconds (fireRate-timeAlreadyPass);
		}
		// shooting must be cleared before reload, which refuses to start while a shot is in
		// flight.
		shooting = false;
		if (bulletsLeft <= 0) {
			reload();
		}
	}
	
	/// <summary>
	/// Does nothing with no reserve, a full clip, a shot in flight or a reload already running.
	/// </summary>
	public void reload(){
		if (ammo <= 0) {
			return;
		}
		if(bulletsLeft == bulletsPerClip){
			return;
		}
		
		if (shooting) {
			return;
		}
		// Shooting while reloading makes kits bug
		if (reloading) {
			return;
		}
		
		StartCoroutine(startReload ());
	}
	
	IEnumerator startReload() {
		endlessSniperController.OnReloadUI (reloadTime);
		reloading = true; 
		endlessSniperController.OnStartReloading(reloadTime);
		AudioSource otherfx = endlessSniperController.audioSource;
		otherfx.volume = 1;
		otherfx.pitch = 1*Time.timeScale;
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			otherfx.PlayOneShot(reloadSnd, 1/otherfx.volume);
		yield return new WaitForSeconds (reloadTime);
		// Takes what the reserve can give, e.g. clip 30 with 5 loaded and 10 in reserve needs 25
		// and ends with 15 loaded and 0 in reserve.
		bulletsNeeded = bulletsPerClip - bulletsLeft;
		if (ammo >= bulletsNeeded) {
			ammo -= bulletsNeeded;
			bulletsLeft = bulletsPerClip;
		} else {
			bulletsLeft += ammo;
			ammo = 0;
		}
		
		// Golden clip refills the reserve to 999 after every reload.
		if (hasGoldenClip) {
			ammo = 999;
		}
		
		reloading = false; 
		endlessSniperController.OnUpdateAmmo (this.bulletsLeft, this.ammo, false, hasGoldenClip);
	}
	
	
	/// <summary>
	/// Instant hit along a given direction up to 10000 units, with no travel time.
	/// </summary>
	public void OnHitSomething(Vector3 direction){
		float range = 10000;
		RaycastHit hit;
		if (Physics.Raycast (Camera.main.transform.position, direction, out hit, range, bulletMask)) {
			HitObject(hit, direction);
		}
	}
	

	private BulletController bulletController;
	private bool canPlayHitSound;
	private bool firstGetIntoFireMode;
	
	
	public void HitObject(RaycastHit hit, Vector3 direction){
		// Colliders tagged ZombieEnemy take no damage and no effects.
		if (hit.collider.gameObject.tag == "ZombieEnemy") {
			return;
		}
		float damage = this.damage;
		
		if (hasGoldenBullet) {
			damage *= 1.3f;
		}
		
		// Damage goes to the hit object's ApplyDamage receivers; a golden bullet makes 10 into 13,
		// and a head hit shows 26 because the shown number is doubled.
		hit.collider.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver); 
		if (hit.collider.gameObject.tag == "ZombieHead") {
			endlessSniperController.endlessSniperUIManager.ShowDamage((int)(2f * damage));
		} else if (hit.collider.gameObject.tag == "ZombieBody") {
			endlessSniperController.endlessSniperUIManager.ShowDamage((int)damage);
		}

		if (hit.collider) {
			if (hit.collider.gameObject.layer == 10 ) {
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
					AudioSource.PlayClipAtPoint((Resources.Load ("audio/hit_wall", typeof(AudioClip)))as AudioClip, transform.position);
			}
			if (hit.collider.gameObject.tag == "Shield") {
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
					AudioSource.PlayClipAtPoint((Resources.Load ("audio/hit_metal", typeof(AudioClip)))as AudioClip, transform.position);
			} else if (hit.collider.gameObject.layer == 21) {
				
				if (hit.collider.gameObject.tag == "ZombieHead") {
					if (this.gameObject.name != "electricSaw") {
						if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
							AudioSource.PlayClipAtPoint ((Resources.Load ("audio/head_shot", typeof(AudioClip))) as AudioClip, transform.position);
					} else {
						if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
							AudioSource.PlayClipAtPoint (hitSounds [Random.Range (0, hitSounds.Length)], transform.position);
					}
				} else {
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
						AudioSource.PlayClipAtPoint((Resources.Load ("audio/hit_body", typeof(AudioClip)))as AudioClip, transform.position);
				}

				
				GameObject bloodObj = null;
				// Blood spawns only while the container has at most 3 children, each destroyed
				// after 1 s, so no more than four exist at once.
				if(bloodParent.transform.GetChildCount() <= 3){
					bloodObj = Instantiate (bigBloodObject, hit.point, Quaternion.FromToRotation (Vector3.up, hit.normal)) as GameObject;
					bloodObj.transform.parent = bloodParent.transform;	
					Destroy(bloodObj, 1);
				}
				
				// Close hits splash the screen: three splashes for a head, a one-in-three chance
				// of one for a body.
				if (hit.distance < 4) {
					if (hit.collider.gameObject.tag == "ZombieHead") {
						endlessSniperController.SplashBlood ();
						endlessSniperController.SplashBlood ();
						endlessSniperController.SplashBlood ();
					} else {
						if (Random.Range (0, 3) == 0) {
							endlessSniperController.SplashBlood ();
						}
					}
				}
				
			}
		}

		// ImpactEffects emits only for layers 10 and 16, so layer 21 hits get no particles from
		// it.
		if (hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 21 || hit.collider.gameObject.layer == 16) {
			GunEjectTracers (hit, new Vector3 (0, 0, 0));
			ImpactEffects (hit);
		}
	}

	/// <summary>
	/// True when both clip and reserve are empty.
	/// </summary>
	public bool showLuckAmmo{
		get{
			if(ammo <= 0 && bulletsLeft <= 0){
				return true;
			}else{
				return false;
			}
			
		}
	}
	
	public void ImpactEffects(RaycastHit hit) {
		if (hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 16) {
			if (fastSmokeParticles) {
				fastSmokeParticles.transform.position = hit.point;
				fastSmokeParticles.transform.rotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
				fastSmokeParticles.Emit ();
			}
			if (hitSpark) {
				// The spark sits 0.075 units out along the surface normal; all three emitters are
				// shared and moved to each new hit.
				hitSpark.transform.position = hit.point + hit.normal * 0.075f;
				hitSpark.transform.rotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
				hitSpark.Emit ();
			}
			if (slowSmokeParticles) {
				slowSmokeParticles.transform.position = hit.point;
				slowSmokeParticles.transform.rotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
				slowSmokeParticles.Emit ();
			}
		}
	}
	
	public void GunEjectTracers(RaycastHit hit,Vector3 director) {
	}
	
	/// <summary>
	/// With an alpha of 0.45 and a reduction of 3.5 per second the flash fades in about 0.13 s,
	/// after which the renderer is turned off.
	/// </summary>
	void Update() {
		
		// Muzzle Flash:
		if (muzzleFlash != null && muzzleFlash.enabled) {
			if (muzzleFlashColor.a > 0) {
				muzzleFlashColor.a -= muzzleFlashReduction * Time.deltaTime;    
				muzzleFlash.renderer.material.SetColor ("_TintColor", muzzleFlashColor);      
			} else {
				muzzleFlash.enabled = false;
			}
		}
		
	}
	
}
