using UnityEngine;
using System.Collections;

/// <summary>
///         This is the main player class, it saves the player's stats, health, whether the player is aiming 
///         ,and any other modifications for the player.
/// </summary>

public class FPSPlayer : MonoBehaviour {
	public float fadeTime;				//Example variable: this is used to fade the screen
	public int killNum;
	
	[HideInInspector]
	public GameObject weaponCameraObj;

	[HideInInspector]
	public GameObject weaponObj;


	[HideInInspector]
	public GameObject painFadeObj;

	public GameObject levelLoadFadeObj;			//Used to fade the Level
	public GameObject CrosshairGuiObj;			//Store the crosshair type
	[HideInInspector]
	public GameObject CrosshairGuiObjInstance;	//Reference to our instantiated crosshair

	[HideInInspector]
	public Projector shadow;					//The shadow of our player
	AudioSource[] aSources;
	public float damageHasReceived;
	public float proofPoints;
	public float maxmumProofPoints;
	public float currentMaxmumProofPoints;

	private bool crosshairTextureState;		//Changes back and forth for different crosshair types.
	public float hitPoints = 100;			//Initial Health
	public float maximumHitPoints = 100;	//This should not increase after the games starts its just the max health
	private float gotHitTimer = -1;			//Keeps track of our hurt sound
	public Texture2D Reticle;				//Crosshair Type
	public Texture2D Hand;					//Hand Texture for simple searching for an item

	[HideInInspector]
	public bool restarting;

	//We need to delay the onset of the crosshairs when the player zooms out
	//Added to remove delay issue on zooming out
	private float zoomStopTime;
	
	//We need to delay the onset of the crosshairs when the player zooms out
	//Added to remove delay issue on zooming out
	public bool zoomed;

	public Color PainColor = new Color(0.75f,0.0f,0.0f,0.5f);	//The pain color of our screen for the guitexture
	public bool crosshairEnabled = true;					//Stores whether the crosshair should be enabled
	private bool crosshairVisibleState = true;				//Whether the crosshair is visible

	private Color handColor = Color.white;					//Hand color that changes if we hit a pickup object to white
	private Color reticleColor = Color.white;				//Color of our reticle

	private bool pickUpBtnState = true;						//Whether the use key may pick up an item
	private bool zoomBtnState = true;						//Detects whether the aim key is down or has been pressed & released
	//We need to delay the onset of the crosshairs when the player zooms in
	//Added to remove delay issue on zooming in
	private float zoomStart = -2;
	//We need to delay the onset of the crosshairs when the player zooms in
	//Added to remove delay issue on zooming in
	private float zoomEnd;
	//We need to delay the onset of the crosshairs when the player zooms in
	//Added to remove delay issue on zooming in
	private bool zoomStartState;
	//We need to delay the onset of the crosshairs when the player zooms in
	//Added to remove delay issue on zooming in
	private bool zoomEndState;

	public AudioClip painLittle;							// mini Pain Effect Sound
	public AudioClip painBig;								//Large Pain Effect Sound
	public AudioClip die;									//Player Death Sound
    public AudioSource heartSource;

    public KeyCode moveForward;								// Move forward in game
	public KeyCode moveBack;								// Move backwards in game
	public KeyCode strafeLeft;								// Sidestep left in game
	public KeyCode strafeRight;								// Sidestep right in game
	public KeyCode jump;									// Jump Key
	public KeyCode crouch;									// Crouch Key
	public KeyCode sprint;									// Sprint Key
	public KeyCode fire;									// Fire Weapon
	public KeyCode zoom;									// Zoom in with weapon
	public KeyCode reload;									// Reload Weapon
	public KeyCode fireMode;								// Switch Fire Modes of the mini gun
	public KeyCode holsterWeapon;							// Holster Weapon
	public KeyCode selectNextWeapon;						// Select Next Weapon In Array
	public KeyCode selectPreviousWeapon;					// Select Previous Weapon In Array
	public KeyCode selectWeapon1;							// Select Weapon 1
	public KeyCode selectWeapon2;							// Select Weapon2
	public KeyCode selectWeapon3;							// Select Weapon3
	public KeyCode selectWeapon4;							// Select Weapon4
	public KeyCode selectWeapon5;							// Select Weapon5
	public KeyCode selectWeapon6;							// Select Weapon6
	public KeyCode selectWeapon7;							// Select Weapon7
	public KeyCode selectWeapon8;							// Select Weapon8
	public KeyCode selectWeapon9;							// Select Weapon9
	public KeyCode selectWeapon10;							// Select Weapon10
	public KeyCode use;										// Use items commmand, used to pick up items and open doors
	public KeyCode moveObject;								// Move an object
	public KeyCode throwObject;								// Throw Object and spawn a grenade
	public KeyCode showHelp;								// Show the help items screen
	public KeyCode restartScene;							// Use our restart button to fade and load our level over again
	public KeyCode exitGame;								// More a debug key, exit game
	[HideInInspector]
	public LayerMask rayMask;								// Layers that we ignore when picking up a pickup object

    private PlayerPropsManager mPlayerPropsManager;
    public StoryController mStoryController;
    private bool isFirstUpdate;
    void Start()
    {
        mPlayerPropsManager = transform.parent.gameObject.GetComponent<PlayerPropsManager>();
        mStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();

        damageHasReceived = 0;
		// -1 means no armor equipped; it stays -1 when itemId is empty or matches no entry.
		proofPoints = -1;
         // Armor capacity is the hp of the last bulletProofs entry; an empty array throws here.
         maxmumProofPoints  = GameSetting.GetInstance().weaponConfiguration.bulletProofs[GameSetting.GetInstance().weaponConfiguration.bulletProofs.Length - 1].hp;

        string itemId = GameSetting.GetInstance().playerConfiguration.bulletProof.itemId;

        if (itemId.Length > 0)
        {

            foreach (WeaponConfiguration.BulletProof b in GameSetting.GetInstance().weaponConfiguration.bulletProofs)
            {
                // If several entries share the id, the last one wins.
                if (b.id == itemId)
                {
                    proofPoints = b.hp;
                }
            }
        }

        // Both -1 (none) and 0 end as a capacity of 0.
        if (proofPoints >0)
        {
            currentMaxmumProofPoints = proofPoints;
        }
        else
        {
            currentMaxmumProofPoints = 0;
        }
        //Set our fixed delta time and timescale
        Time.fixedDeltaTime = 0.01f;
        Time.maximumDeltaTime = 0.3333333f;
        Physics.minPenetrationForPenalty = 0.001f;
        
        //Ignore our players layer and other layers to ensure no collisions
        Physics.IgnoreLayerCollision(11,12);
        Physics.IgnoreLayerCollision(12,12);
        Physics.IgnoreLayerCollision(11,9);
        Physics.IgnoreLayerCollision(8,13);
        Physics.IgnoreLayerCollision(8,12);
        Physics.IgnoreLayerCollision(8,11);
        Physics.IgnoreLayerCollision(8,10);
        Physics.IgnoreLayerCollision(8,9);
        Physics.IgnoreLayerCollision(8,21);

		//Fade in the level from black
		GameObject g = Instantiate(levelLoadFadeObj) as GameObject;
		g.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black,fadeTime,true);

		if (crosshairEnabled)
		{
			reticleColor.a = 0.25f;
		}
		else 
		{
			reticleColor.a = 0;
		}

        Debug.Log("isProtectMode:" + mStoryController.isProtectMode);
        mPlayerPropsManager.OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);

        if ((hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0)
        {

            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                heartSource.Play();
            }

        }
        else
        {
            heartSource.Stop();
        }
    }

    void FixedUpdate()
    {
        Ironsights ironsightsScript = GetComponent<Ironsights>();
        FPSRigidBodyWalker walkerScript = GetComponent<FPSRigidBodyWalker>();
        PlayerWeapons weapons = weaponObj.GetComponent<PlayerWeapons>();

        WeaponBehavior weps = weapons.weaponOrder[weapons.childNum].GetComponent<WeaponBehavior>();

		//On restart scene, we simply load the level from the start again
        if (Input.GetKey(restartScene))
		{
			GameObject g = Instantiate(levelLoadFadeObj) as GameObject;
			g.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black,fadeTime,false);
			shadow.transform.parent = Camera.main.transform.parent;
			restarting = true;
			//Iterate through all the objects components and diable them
			foreach(MonoBehaviour behaviour in transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>())
			{

				if (behaviour)
				behaviour.enabled = false;
			}
		}

		// While user behaviour is locked, zoom is forced off every physics step; OnAim also
		// refuses input then.
		if (mPlayerPropsManager.lockUserBehaviour)
		{
			zoomed = false;
		}

		if (Input.GetKey(zoom))
        {
        }
        else
        {
            // Records the release once per press. If the key was held longer than 0.4 seconds the
            // release un-zooms (hold to aim); a shorter tap leaves the toggle made in OnAim.
            if (!zoomEndState)
            {
                zoomEnd = Time.time;
                zoomEndState = true;
                zoomStartState = false;

                if (zoomEnd - zoomStart > 0.4f)
                {
                    // First Update zoomStopTime will always be off.
                    // zoomStopTime should only be used when a long zoom state
                    // occurs.
                    zoomed = false;
                }
            }
        }
		
		//The zoom stop time is here to insure that after cancelling a zoom,
		//we aren't immediately un-zoomed.
		//Immediately was causing odd behavior on occasions with the zoom code
		//although I couldn't delete it because it fixes a bug.
		//zoomed now gets checked in Ironsights and WeaponBehavior.
		if (zoomed)
		{
			//check if zoomed and mark player as zoomed.
			zoomBtnState = false;
		}
		else
		{
			//check if not zoomed and setup a timer before we turn off the crosshair update
			if (zoomBtnState == false)
			{
				zoomStopTime = Time.time;
				zoomBtnState = true;
			}
		}
		

         if (ironsightsScript.reloading || zoomed)
            {
				if(weps.meleeSwingDelay == 0 && !weps.unarmed && crosshairVisibleState)
				{
					crosshairVisibleState = false;
                    mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(false);
				}

			}
			else if ((weps.bulletsPerClip != weps.bulletsToReload && weps.reloadLastStartTime + weps.reloadLastTime < Time.time) ||  weps.bulletsPerClip == weps.bulletsToReload)
            {
				if(!crosshairVisibleState && zoomStopTime + 0.2f < Time.time)
				{

					crosshairVisibleState = true;

                    // The crosshair is re-enabled only while a story object exists and its sniper
                    // state is not over.
                    if (mStoryController != null && mStoryController.currentStoryGameObject != null && !mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
                    {
                        mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(true);
                    }
				}
			}

        RaycastHit hit;

        // The direction is normalized, so it is just the camera forward; the ray reaches 2 units.
        // No pickups while reloading, switching, running or within 0.4 seconds after a sprint.
        if (!ironsightsScript.reloading && !weps.lastReload && !weapons.switching && !walkerScript.canRun && walkerScript.sprintStopTime + 0.4f < Time.time && Physics.Raycast(Camera.main.transform.position, (Camera.main.transform.position + Camera.main.transform.forward * 5 - Camera.main.transform.position).normalized, out hit, 2, rayMask))
        {
            // A pick up item is being looked at.
            if (hit.collider.gameObject.tag == "PickUp")
            {
                //Picking up a pickup object
                if (pickUpBtnState && Input.GetKey(use))
                {
                    //Send the message in
                    hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
                    // Cleared until the use key is released below, so holding it picks up only one
                    // item.
                    pickUpBtnState = false;
                }

                if (!crosshairTextureState)
                {
                }
            }
            else if (crosshairTextureState)
            {
            }
        }
        // Nothing important is being looked at.
        else if (crosshairTextureState)
        {
        }

        //Only one pick up for each press of the use key
        if (!Input.GetKey(use))
        {
            pickUpBtnState = true;
        }
    }
    //Updates the reticle state
    void UpdateReticle(bool reticleType)
    {
    }

    //Made for public usage, heals up the player for this amount or to full health
    //if the current HP plus the amount healed exceeds the maximum HP allowed
    public void HealPlayer(float healAmt)
    {
        // In protect mode healing is ignored, and a dead player (hitPoints <= 0) is never healed.
        if (!mStoryController.isProtectMode)
        {
            if (hitPoints <= 0)
            {
                return;
            }
            else
            {
                // Clamped to the maximum: 90 + 25 with a maximum of 100 gives 100.
                if (hitPoints + healAmt > maximumHitPoints)
                {
                    hitPoints = maximumHitPoints;
                }
                else
                {
                    hitPoints += healAmt;
                }

                mPlayerPropsManager.OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);
                if ((hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0)
                {

                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        heartSource.Play();
                    }

                }
                else
                {
                    heartSource.Stop();
                }
            }
        }
    }

    //Apply damage procedure
    public void ApplyDamageFromLeft(Damage d)
    {
        // While zoomed, hits use the non-directional kick in ApplyDamage instead of the left or
        // right one.
        if (!zoomed)
        {
            ApplyDamageV2(d, true);
        }
        else
        {
            ApplyDamage(d);
        }
    }

    public void ApplyDamageFromRight(Damage d)
    {
        if (!zoomed)
        {
            ApplyDamageV2(d, false);
        }
        else
        {
            ApplyDamage(d);
        }
    }

    public void ApplyDamageV2(Damage d,bool isLeftAttack)
    {
        // Once the sniper story state is over, further damage is ignored.
        if (mStoryController != null && mStoryController.currentStoryGameObject != null && mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
        {
            return;
        }

        float damage = d.damage;

        // Damage after death is ignored so Die runs only once.
        if (hitPoints <= 0)
        {
            return;
        }


        if (d.target != null && d.target is Component)
        {

            if (d.target is FSMZombieAI)
            {
                checkDamageSource(((FSMZombieAI)(d.target)).bodyPosition());
            }
            else
            {
                checkDamageSource(((Component)(d.target)).transform.position);
            }
        }

        Quaternion newRotationUp;
        int painKickUpAmt = 0;
        int painKickSideAmt = 0;
        // Armor takes the whole hit while it has any points left; overflow is dropped, not carried
        // to health. Proof 10 and damage 25 give proof 0 and unchanged hitPoints.
        if (proofPoints > 0)
        {
            proofPoints -= damage;

            if (proofPoints < 0)
            {
                proofPoints = 0;
            }
        }
        else
        {
            hitPoints -= damage;
        }

        damageHasReceived += damage;
        // Health as a truncated whole percent: 45.7 of 100 sends 45.
        mPlayerPropsManager.OnHurt((int)((hitPoints / maximumHitPoints) * 100));


        // gotHitTimer starts at -1 so the first hit always plays a sound; afterwards pain sounds
        // are spaced 0.5 to 0.75 seconds apart.
        if (Time.time > gotHitTimer && painBig && painLittle)
        {
            if (hitPoints < 40 || damage > 30)
            {

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
                }

                gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
            }
            else
            {

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
                }
                
                gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
            }
        }

        painKickUpAmt = Random.Range(100, -100);

        // Kicks below 50 in magnitude are pushed out to 50 so a hit is always felt: 20 becomes 50
        // and -10 becomes -50; 0 stays 0.
        if (painKickUpAmt < 50 && painKickUpAmt > 0)
        {
            painKickUpAmt = 50;
        }

        if (painKickUpAmt < 0 && painKickUpAmt > -50)
        {
            painKickUpAmt = -50;
        }

        painKickSideAmt = Random.Range(70, -70);

        if (painKickSideAmt < 50 && painKickSideAmt > 0)
        {
            painKickSideAmt = 50;
        }

        if (painKickSideAmt < 0 && painKickSideAmt > -50)
        {
            painKickSideAmt = -50;
        }

        // The side of the attack decides the final kick: left hits turn the view one way, right
        // hits the other.
        if (!isLeftAttack)
        {
            painKickUpAmt = Random.Range(0, -50);
            painKickSideAmt = Random.Range(70, 50);
        }
        else
        {
            painKickUpAmt = Random.Range(0, -50);
            painKickSideAmt = Random.Range(-70, -50);
        }

        newRotationUp = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));

        // The first rotation goes 36% of the way toward the kick target and the second 8%.
        Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, newRotationUp, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, newRotationUp, 0.08f));

        // Die runs before the HP update so the HUD and heartbeat below see the final value.
        if (hitPoints <= 0)
        {
            Die();
        }

        mPlayerPropsManager.OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);

         // Heartbeat plays only while alive and below 30% health, for example 29 of 100; at 0 or
         // above 30% it stops.
         if ((hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0)
            {

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    heartSource.Play();
                }

            }
            else
            {
                heartSource.Stop();
            }
    }

	public void ApplyDamage(Damage d)
	{
        if (mStoryController != null && mStoryController.currentStoryGameObject != null && mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
        {
            return;
        }

		float damage = d.damage;

		if (hitPoints <= 0)
		{
			return;
		}


		if(d.target != null && d.target is Component )
		{

			if (d.target is FSMZombieAI)
			{
                checkDamageSource(((FSMZombieAI)(d.target)).bodyPosition());
			}else{
				checkDamageSource(((Component)(d.target)).transform.position);
			}

            // Only these two attacker types trigger ShowBit; the directional path never calls it.
            if (d.target is FSMDogAI || d.target is FSMFlyZombieAI)
            {
                mPlayerPropsManager.ShowBit();
            }
		}

		Quaternion newRotationUp;
		int painKickUpAmt = 0;
		int painKickSideAmt = 0;
        if (proofPoints > 0)
        {
            proofPoints -= damage;

            if (proofPoints < 0)
            {
                proofPoints = 0;
            }
        }
        else
        {
            hitPoints -= damage;
        }
		damageHasReceived += damage;
        mPlayerPropsManager.OnHurt((int)((hitPoints / maximumHitPoints)*100));

		if (Time.time > gotHitTimer && painBig && painLittle)
		{
			if (hitPoints < 40 || damage > 30)
			{

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
				{
					AudioSource.PlayClipAtPoint(painBig,Camera.main.transform.position);
				}

				gotHitTimer = Time.time + Random.Range(0.5f,0.75f);
			}
			else
			{

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
				{
					AudioSource.PlayClipAtPoint(painLittle,Camera.main.transform.position);
				}

				gotHitTimer = Time.time + Random.Range(0.5f,0.75f);
			}	
		}

		painKickUpAmt = Random.Range(100,-100);

		if (painKickUpAmt < 50 && painKickUpAmt > 0)
		{
			painKickUpAmt = 50;
		}

		if (painKickUpAmt < 0 && painKickUpAmt > -50)
		{
			painKickUpAmt = -50;
		}


		painKickSideAmt = Random.Range(70,-70);

		if (painKickSideAmt < 50 && painKickSideAmt > 0)
		{
			painKickSideAmt = 50;
		}
		
		if (painKickSideAmt < 0 && painKickSideAmt > -50)
		{
			painKickSideAmt = -50;
		}

		
		newRotationUp = Quaternion.Euler( Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt,painKickSideAmt,0));
		
		Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation,newRotationUp,0.36f),Quaternion.Slerp(Camera.main.transform.localRotation,newRotationUp,0.08f));
		
		
		if (hitPoints <= 0)
		{
            Die();
		}
        mPlayerPropsManager.OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);

         if ((hitPoints / maximumHitPoints) < 0.3f && hitPoints > 0)
            {

                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    heartSource.Play();
                }

            }
            else
            {
                heartSource.Stop();
            }
    }

    public void ShowFailEffect()
    {
        GameObject g = Instantiate(levelLoadFadeObj) as GameObject;
        // The failure fade lasts 8 seconds, against 1.5 for success.
        g.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 8f, false);
    }

    public void ShowSuccessEffect()
    {
        GameObject g = Instantiate(levelLoadFadeObj) as GameObject;
        g.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.5f, false);
    }

    private IEnumerator playDieAnime()
    {

        (Camera.main.GetComponent<CameraKick>()).enabled = true;
        // The camera kick is re-enabled because Die just disabled it, then cleared before the
        // death kick.
        Camera.main.GetComponent<CameraKick>().endPainKick();

        int painKickUpAmt = 0;
        int painKickSideAmt = 0;

        painKickUpAmt = Random.Range(100, -100);

        if (painKickUpAmt < 50 && painKickUpAmt > 0)
        {
            painKickUpAmt = 50;
        }

        if (painKickUpAmt < 0 && painKickUpAmt > -50)
        {
            painKickUpAmt = -50;
        }


        painKickSideAmt = Random.Range(100, -100);

        if (painKickSideAmt < 50 && painKickSideAmt > 0)
        {
            painKickSideAmt = 50;
        }

        if (painKickSideAmt < 0 && painKickSideAmt > -50)
        {
            painKickSideAmt = -50;
        }


        Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));

        Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.58f));

        yield return new WaitForSeconds(.5f);

        (Camera.main.GetComponent<CameraKick>()).enabled = false;

        (Camera.main.transform.parent.GetComponent<SmoothMouseLook>()).enabled = false;

        // Random.Range(0,2) returns 0 or 1, so dr is -1 or 1 and picks the side the camera falls
        // to.
        float dr = Random.Range(0, 2) == 0 ? -1 : 1;

        iTween.MoveTo(Camera.main.gameObject, iTween.Hash(
          "position", Camera.main.transform.position + new Vector3(0, -1.5f, 1.5f * dr),
          "time", 1.5f,  
          "easetype", iTween.EaseType.easeInQuad
          ));


         yield return new WaitForSeconds(.5f);

         iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
           "rotation", new Vector3(-40, 0, 100 * dr),
           "islocal", true,
           "time", 1f,
           "easetype", iTween.EaseType.easeInQuad
           ));

        Debug.Log("Die Anime:" + Camera.main.gameObject.name);
    }

	private void Die()
	{
        //Play Death Sound
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint(die,Camera.main.transform.position);
		}
		
		GameObject g = Instantiate(levelLoadFadeObj) as GameObject;
		
        GameObject.Find("StoryController").SendMessage("OnPlayerDie");
        shadow.transform.parent = Camera.main.transform.parent;
        //Iterate through all the objects components and diable them
        foreach (MonoBehaviour b in transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>())
        {
            if (b && !(b is iTween))
            {
                b.enabled = false;
            }
        }

        // Started after disabling; a disabled behaviour still runs coroutines as long as its
        // GameObject is active.
        StartCoroutine(playDieAnime());


	}

	public void OnAim()
	{
        if (mPlayerPropsManager.lockUserBehaviour)
        {
            return;
        }

        Debug.Log("OnAim");
		// zoomStart was just set to now and zoomEnd is only ever an earlier Time.time, so the 0.4
		// second check always passes and each new press toggles zoomed.
		if (!zoomStartState)
		{
			zoomStart = Time.time;
			zoomStartState = true;
			zoomEndState = false;

            if (zoomEnd - zoomStart < 0.4f)
            {
                if (!zoomed)
                {
                    zoomed = true;
                }
                else
                {
                    zoomed = false;
                }
            }
		}
	}

    private void checkDamageSource(Vector3 v)
    {
        // Maps the hit source to a screen-edge angle for GotHurt: 0 is above, 90 left, -90 right,
        // -180 below. For example, a source straight left gives localPos (-1,0,0), which is 0
        // degrees from Vector3.left, then 0-90=-90, negated to 90.
        Vector3 localPos = Camera.main.transform.InverseTransformDirection(v - Camera.main.transform.position);

        Vector3 eular = Quaternion.FromToRotation(localPos, new Vector3(0, 0, 1)).eulerAngles;

        if (eular.x > 180)
        {
            eular.x = 360f - eular.x;
        }

        if (eular.y > 180)
        {
            eular.y = 360f - eular.y;
        }

        // Sources within 20 degrees of the view centre get no direction indicator; the folds above
        // turn 350 into 10 so both sides count the same.
        if (eular.x > 20 || eular.y > 20)
        {
            Quaternion q = Quaternion.FromToRotation(localPos, new Vector3(1, 0, 0));
            float angle = Vector3.Angle(Vector3.left, new Vector3(localPos.x, localPos.y, 0));

            // Vector3.Angle only returns 0..180, so points below the view are mirrored to 180..360
            // to tell up from down.
            if (localPos.y < 0)
            {
                angle = 360 - angle;                
            }

            angle -= 90;
            angle = -angle;
 
            Debug.Log("checkDamageSource:" + localPos);
            

            mPlayerPropsManager.GotHurt(angle);
        }
        
        Debug.DrawLine(v, Camera.main.transform.position, Color.blue,3);
    }

    /// <summary>
    /// Pushes the current health and armor ratios to the HUD without changing them.
    /// </summary>
    public void updateHitPoint()
    {
        mPlayerPropsManager.OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);
    }
}
