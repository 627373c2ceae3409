/*
 * Drives the endless-sniper HUD and relays the player's input to the game. It refreshes the
 * grenade count, health and armor sliders, kill counter, ammo or oil readout, warnings, damage
 * numbers and headshot effects. Button and keyboard input goes to endlessSniperController or,
 * through SendMessage, to itemMessageReciever. The scope overlay is faded in and out, and
 * isShowingSniper gates firing and FV updates while it is hidden. isPauseUIOn and isBestWaveOn
 * keep the pause panel from stacking on itself or on the best-wave panel. updateData is re-run
 * after most item uses to rebuild the grenade button and the helper visibility.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperUIManager : MonoBehaviour, IPauseCallback, IUIItemSlotCallback 
{

	//EndLess sniper part
	public EndlessSniperController endlessSniperController;
	public GameObject itemMessageReciever;
	
	public UISprite grenadeSprite;
	public UILabel grenadeNumLabel;
	public GameObject grenadeBtnObject;

	public Transform pauseUI;
	public Transform pauseUIParent;

	/// <summary>
	/// updateData binds the throwGrenade field to whichever of the three throw methods matches the
	/// equipped grenade. Update and _throwGrenade check it for null because it stays unbound if
	/// updateData never finds a match.
	/// </summary>
	private delegate void ThrowGrenade();
	private ThrowGrenade throwGrenade;
	public UISlider healthSlider;
	public UISlider proofSlider;
	public GameObject healthGameObject;
	public GameObject proofGameObject;
	public GameObject killNumObject;
	public GameObject missionTimeObject;
	public UILabel killNumLabel;
	public UILabel missionTimeLabel;
	public UISprite weapinSprite;
	public UILabel ammoLabel;
	public UILabel ammo2Label;
	public UILabel hasGoldenClipSign;
	public UISprite ammoBg;
	public GameObject warningObject;
	public Transform warningObjectParent;
	
	public SnipUIItemSlot[] itemSlots;
	
	public HurtFadeController hurtFadeController;
	
	public GameObject successSignObject;
	public GameObject failedSignObject;	
	
	public GameObject[] hideUIs;
	
	public UIFont redNumFont;
	
	public NewZombieTypeController newZombieTypeController;
	private bool isNewZombieTypeControllerOn = false;
	
	public HurtDirectorController hurtDirectorController;
	
	public UISprite killAllOrProtectSprite;
	
	public HeadShotUIController headShotUIController;
	public KillStreakUIController killStreakUIController;
	private UserWeapon currentWeapon;
	
	public GameObject flyGoldOriginal;
	
	public bool hasProof;
	
	public CrossHairManager crossHairManager;
	
	public MissionNotificationController missionNotificationController;
	
	public GameObject ammoObject;
	
	public DogBitController dogBitController;
	
	public ClawController clawController;
	
	//helper
	public GameObject switchWeaponHelperLeft;
	public GameObject switchWeaponHelperRight;
	
	public GameObject aimWeaponHelperLeft;
	public GameObject aimWeaponHelperRight;
	
	public GameObject switchBtn;
	
	public SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; set; }
	
	/// <summary>
	/// Holds the previous frame's showLuckAmmo so Update can react to changes only: false to true
	/// shows the notice, and true to false hides it.
	/// </summary>
	private bool lastShowLuckAmmo = false;
	public bool showLuckAmmo
	{
		get{ return endlessSniperController.showLuckAmmo;}
	}
	public GameObject luckOfAmmoNotify;
	
	public AudioClip alertClip;
	
	public bool showAimHelper = false;
	
	public bool showZombieAttractHelper = false;
	
	private bool _showZombieAttractToturial = false;
	public bool showZombieAttractToturial
	{
		get
		{
			return _showZombieAttractToturial;
		}
		// Setting true also raises showZombieAttractHelper, while setting false leaves that flag
		// alone. updateData shows the helper only when both are true.
		set
		{
			_showZombieAttractToturial = value;
			if(_showZombieAttractToturial)
			{
				showZombieAttractHelper = true;
			}
		}
	}
	
	public GameObject zombieAttractHelper;
	
	/// <summary>
	/// Set when OnPause creates a panel and cleared in OnContinue, so a second OnPause while a
	/// panel is up does nothing. OnTutorialsPause neither reads nor sets it.
	/// </summary>
	private bool isPauseUIOn = false;
	
	public GameObject endlessSniper;
	
	public bool isShowingSniper = false;
	public EndlessSniperReloadViewController endlessSniperReloadViewController;
	public EndlessSniperScopeViewController endlessSniperScopeViewController;
	
	public GameObject flyingDamage;
	
	public Renderer muzzleFlashSniper;
	
	public Renderer muzzleFlashSVD;
	
	public bool isEndlessSniper { get; set; }
	
	void Start()
	{
		isPauseUIOn = false;	
		killNumLabel.text = "0";
		isEndlessSniper = true;
		// isShowingSniper is true only around these two calls and is reset below. The overlay
		// becomes visible later through showEndlessSniperDelay, or through OnAim for players still
		// new to scope mode.
		isShowingSniper = true;
		updateData();
		setStoryType(SFSM_Sniper_Zombie.StoryType.KillAll,SFSM_Sniper_Zombie.StoryEnemyType.Player);
		isShowingSniper = false;
		
		if(GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode)
		{
			StartCoroutine(showEndlessSniperDelay());
		}
	}
	
	//update data
	public void updateData()
	{
		// Called after item use, grenade throws and settings changes as well as at start. Each
		// call re-hides the switch and aim helpers and the switch button.
		endlessSniperScopeViewController.activeGun(endlessSniperController.weapon.name);
		switchWeaponHelperRight.SetActive(false);
		switchWeaponHelperLeft.SetActive(false);
		aimWeaponHelperLeft.SetActive(false);
		aimWeaponHelperRight.SetActive(false);
		switchBtn.SetActive(false);
		// The equipped grenade id is compared with the normal, high and burn ids in that order,
		// and the first match wins. If none match, an error is logged, item stays null and
		// throwGrenade keeps whatever binding it had before.
		string grenadeName = GameSetting.GetInstance().playerConfiguration.grenade.itemId;
		
		WeaponConfiguration.ShopItem item = null;
		if(grenadeName == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id)
		{
			item = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
			// UIButtonMessage invokes a method by this name when the button is pressed, so the
			// button and the keyboard delegate both reach the same throw method.
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwNormalGrenade";
			throwGrenade = new ThrowGrenade(this.throwNormalGrenade);
		}
		else if(grenadeName == GameSetting.GetInstance().weaponConfiguration.highGrenade.id)
		{
			item = GameSetting.GetInstance().weaponConfiguration.highGrenade;
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwHighGrenade";
			throwGrenade = new ThrowGrenade(this.throwHighGrenade);
		}
		else if(grenadeName == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id)
		{
			item = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwBurnGrenade";
			throwGrenade = new ThrowGrenade(this.throwBurnGrenade);
		}
		else
		{
			Debug.LogError("Empty grenade");
		}
		
		if(item != null)
		{
			grenadeNumLabel.gameObject.SetActive(true);
			int grenadeNum = GameSetting.GetInstance().getPackItemNum(item.id);
			grenadeNumLabel.text = grenadeNum.ToString();
			// A count above zero is drawn green (about 0.62, 0.90, 0.35 in RGB) and zero is drawn
			// pure red.
			if(grenadeNum > 0)
			{
				grenadeNumLabel.color = new Color(159f/255f, 230f/255f, 89f/255f);
			}
			else
			{
				grenadeNumLabel.color = new Color(1,0,0);
			}
		}
		else
		{
			grenadeNumLabel.gameObject.SetActive(false);
		}
		
		grenadeBtnObject.SetActive(false);
		grenadeNumLabel.gameObject.SetActive(false);
		// The attract helper shows only when the tutorial flag and the helper flag are both true.
		// OnUserItem clears the helper flag the first time an attract target is thrown.
		if(!showZombieAttractToturial)
		{
			zombieAttractHelper.SetActive(false);
		}
		else
		{
			if(showZombieAttractHelper)
			{
				zombieAttractHelper.SetActive(true);
			}
			else
			{
				zombieAttractHelper.SetActive(false);
			}
		}
	}
	
	void Update()
	{
		// Keyboard shortcuts mirror the on-screen controls. P pauses at any time, but Escape
		// pauses only once tutorials are over.
		if(Input.GetKeyUp(KeyCode.M) && throwGrenade != null)
		{
			throwGrenade();
		}
		
		if(Input.GetKeyUp(KeyCode.N))
		{
			this.OnUserItem(GameSetting.GetInstance().weaponConfiguration.healthRecover);
		}
		
		if(Input.GetKeyUp(KeyCode.B))
		{
			this.OnUserItem(GameSetting.GetInstance().weaponConfiguration.headLargen);
		}
		
		if(Input.GetKeyUp(KeyCode.L))
		{
			this.OnUserItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
		}
		
		if(Input.GetKeyUp(KeyCode.K))
		{
			this.OnUserItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
		}
		
		if(Input.GetKeyUp(KeyCode.P))
		{
			OnPause();
		}
		
		if(Input.GetKeyUp(KeyCode.A))
		{
			OnBuyAmmo();
		}
		
        if(Input.GetKeyUp(KeyCode.I))
        {
			showWarningWord(null);	
		}
		
		if(Input.GetKeyUp(KeyCode.R))
		{
			OnReload();	
		}
		
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
		{
			OnPause();
		}
		
		// The luck-of-ammo notice appears on the rising edge and only while the stored counter is
		// below 2. Each display adds one, so it shows at most twice across sessions that share
		// this playerConfiguration.
		if(!lastShowLuckAmmo && showLuckAmmo && GameSetting.GetInstance().isTutorialsOver && GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes < 2)
		{
			luckOfAmmoNotify.SetActive(true);
			GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes += 1;
		}
		if(lastShowLuckAmmo && !showLuckAmmo)
		{
			luckOfAmmoNotify.SetActive(false);
		}
		lastShowLuckAmmo = showLuckAmmo;
		
	}
	
	public void OnUserItem(WeaponConfiguration.ShopItem item)
	{
		// The type tests are separate ifs, so each matching type sends its own message.
		// SendMessage with default options expects a receiver method of that name on
		// itemMessageReciever.
		if(item is WeaponConfiguration.HeadLargen)
		{
			itemMessageReciever.SendMessage("useHeadLargen");
		}
		
		if(item is WeaponConfiguration.HealthRecover)
		{
			itemMessageReciever.SendMessage("healthRecover");
		}
		
		if(item is WeaponConfiguration.TimeFreeze)
		{
			itemMessageReciever.SendMessage("timeFreeze");
		}
		
		if(item is WeaponConfiguration.ZombieAttractTarget)
		{
			itemMessageReciever.SendMessage("throwZombieAttracTarget");
			// The first attract throw clears the helper flag and refreshes at once so the helper
			// disappears. The refresh at the end of the method repeats it.
			if(showZombieAttractHelper)
			{
				showZombieAttractHelper = false;
				updateData();
			}
		}
		if(item is WeaponConfiguration.NormalGrenade)
		{
			itemMessageReciever.SendMessage("throwNormalGrenade");
		}
		if(item is WeaponConfiguration.HighGrenade)
		{
			itemMessageReciever.SendMessage("throwHighGrenade");
		}
		if(item is WeaponConfiguration.BurnGrenade)
		{
			itemMessageReciever.SendMessage("throwBurnGrenade");
		}

		
		updateData();
	}
	public void throwNormalGrenade()
	{
		// Does nothing once the controller reports the game is over. Otherwise it forwards the
		// throw and refreshes the displayed grenade count.
		if(endlessSniperController.isOver)
		{
			return;
		}
		itemMessageReciever.SendMessage("throwNormalGrenade");
		updateData();
	}
	public void throwHighGrenade()
	{
		if(endlessSniperController.isOver)
		{
			return;
		}
		itemMessageReciever.SendMessage("throwHighGrenade");
		updateData();
	}
	public void throwBurnGrenade()
	{
		if(endlessSniperController.isOver)
		{
			return;
		}
		itemMessageReciever.SendMessage("throwBurnGrenade");
		updateData();
	}
	
	public void OnPause()
	{
		// Refused while the best-wave panel is up, which keeps its own pause from being overlaid.
		if(isBestWaveOn)
		{
			return;
		}
		if(!isPauseUIOn)
		{
			Transform pauseUIObject = (Transform)Instantiate(pauseUI);
			pauseUIObject.gameObject.name = "PauseUI_C";
			pauseUIObject.parent = pauseUIParent;
			pauseUIObject.localScale = new Vector3(1,1,1);
			pauseUIObject.localPosition = new Vector3(0,0,-15);
			pauseUIObject.gameObject.SetActive(true);
			// Passing this as the callback lets the panel's continue and exit actions return to
			// OnContinue and OnExit here.
			pauseUIObject.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
			if(endlessSniperController != null)
			{
				endlessSniperController.OnPause();
			}
			isPauseUIOn = true;
		}
	}
	/// <summary>
	/// Shows the same pause panel at z 0, but does not pause the controller or mark isPauseUIOn.
	/// </summary>
	public void OnTutorialsPause()
	{
		if(endlessSniperController.isOver)
		{
			return;
		}
		Transform pauseUIObject = (Transform)Instantiate(pauseUI);
		pauseUIObject.gameObject.name = "PauseUI_C";
		pauseUIObject.parent = pauseUIParent;
		pauseUIObject.localScale = new Vector3(1,1,1);
		pauseUIObject.localPosition = new Vector3(0,0,0);
		pauseUIObject.gameObject.SetActive(true);
		pauseUIObject.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
	}
	
	public void OnContinue()
	{
		// Clearing the flag lets the next OnPause open a fresh panel.
		isPauseUIOn = false;
		if(endlessSniperController != null)
		{
			endlessSniperController.OnContinue();
		}
	}
	
	public void OnExit()
	{
		endlessSniperController.endlessSniperSFSM.OnExit();
	}
	
	public void OnStartFire()
	{
		// Fire starts only while the scope overlay is visible. OnStopFire is unconditional, so a
		// press begun in scope still ends after the overlay is hidden.
		if(isShowingSniper)
		{
			endlessSniperController.OnStartFire();
		}
	}
	
	public void OnStopFire()
	{
		endlessSniperController.OnStopFire();
	}
	
	public void _throwGrenade()
	{
		// Checks game over and binding here, and the bound throw method checks game over again.
		if(!endlessSniperController.isOver && throwGrenade != null)
		{
			throwGrenade();
		}
	}
	
	public void OnReload()
	{
		if(!endlessSniperController.isOver)
		{
			endlessSniperController.OnReload();	
		}
	}
	public void OnAim()
	{
		if(isShowingSniper)
		{
			hideEndlessSniper();
		}
		else
		{
			showEndlessSniper();
		}
	}
	
	public void OnSwipWeapon()
	{
	}
	
	public void OnUpdateHp(float healthRate,float proofRate)
	{
		// An exact zero is nudged to 0.000001 before reaching the sliders. A negative proofRate is
		// passed on as is, hides the armor bar and moves the health bar to y = -30. Nothing here
		// shows the armor bar again.
		if(proofRate == 0)
		{
			proofRate = 0.000001f;
		}
		if(healthRate == 0)
		{
			healthRate = 0.000001f;
		}
		healthSlider.sliderValue = healthRate;
		proofSlider.sliderValue = proofRate;
		if(proofRate < 0)
		{
			proofGameObject.SetActive(false);
			healthGameObject.transform.localPosition = new Vector3(healthGameObject.transform.localPosition.x, -30f,0);
		}
		else
		{
		}
	}
	
	public void OnUpdateKillNum(int num,int sum)
	{
		// For example, num 3 and sum 10 gives "3/10". Each call adds a new TweenScale that shrinks
		// the label from 15 to 10 over 0.3 s.
		killNumLabel.text = num+"/"+sum.ToString();
		TweenScale tweenScale = killNumLabel.gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.3f;
		tweenScale.from = new Vector3(15,15,1);
		tweenScale.to = new Vector3(10,10,1);
	}
	
	public void OnUpdateKillNumWithNoAnim(int num,int sum)
	{
		killNumLabel.text = num+"/"+sum.ToString();
	}
	
	public void OnUpdateTime(float time)
	{
	}
	
	public void OnUpdateWeapon(string name)
	{
	}
	
	public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip)
	{
		ammoBg.spriteName = "bullets";
		// The shown maximum is capped at 999, so ammo 12 with max 1500 reads "12/" and "999". A
		// golden clip replaces the maximum with its sign, and infinite ammo shows "=" alone.
		if(max > 999)
		{
			max = 999;
		}
		if(!isInfinity)
		{
			if(!hasGoldenClip)
			{
				ammoLabel.text = string.Empty+ammo+"/";
				ammo2Label.text = max.ToString();
				hasGoldenClipSign.gameObject.SetActive(false);
			}
			else
			{
				ammoLabel.text = string.Empty+ammo+"/";
				ammo2Label.text = string.Empty;
				hasGoldenClipSign.gameObject.SetActive(true);
			}
		}
		else
		{
			ammoLabel.text = "=";
			ammo2Label.text = string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
		}
	}
	public void OnUpdateOil(float ammo,bool hasGoldenClip)
	{
		ammoBg.spriteName = "oilFrame";
		if(!hasGoldenClip)
		{
			// Splits the value into whole units and truncated hundredths, so 2.5 shows "2."
			// followed by "50". With a golden clip it shows "=" and the sign stays hidden.
			int ammoA = (int)ammo;
			int ammoB = (int)((ammo - ammoA)*100);
			ammoLabel.text = string.Empty+ammoA+".";
			ammo2Label.text = ammoB.ToString();
			hasGoldenClipSign.gameObject.SetActive(false);
		}
		else
		{
			ammoLabel.text = "=";
			ammo2Label.text = string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
		}
	}
	
	public void setStoryType(SFSM_Sniper_Zombie.StoryType type,SFSM_Sniper_Zombie.StoryEnemyType enmyType)
	{
		// Both branches set the same sprite. MakePixelPerfect resizes it to its native pixel size,
		// and the enemy type is stored for enemyType.
		if(enmyType == SFSM_Sniper_Zombie.StoryEnemyType.Player)
		{
			killAllOrProtectSprite.spriteName = "xueliang";
			killAllOrProtectSprite.MakePixelPerfect();
		}
		else
		{
			killAllOrProtectSprite.spriteName = "xueliang";
			killAllOrProtectSprite.MakePixelPerfect();
		}
		enemyType = enmyType;
	}
	
	public void showWarningWord(string word)
	{
		GameObject warningWordObject = (GameObject)Instantiate(warningObject);
		warningWordObject.transform.parent = warningObjectParent;
		warningWordObject.transform.localPosition = new Vector3(0,0,0);
		warningWordObject.transform.localScale = new Vector3(1,1,1);
		NGUITools.PlaySound(alertClip);
		warningWordObject.GetComponent<MissionWarningWord>().SetWord(word);
	}
	
	public void showMissionWords(string[] words)
	{
		// The log reads words[0], so an empty array throws here before any notification is shown.
		Debug.Log("showMissionWords:"+words.Length+" 1:"+words[0]);
		missionNotificationController.ShowNotification(words);
	}
	
	public void OnHurt(int hp)
	{
		hurtFadeController.startHurt(hp);
	}
	
	public void OnUpdateSensitivity(float val)
	{
	}
	
	public void OnUpdateMusicState(bool isOn)
	{
		endlessSniperController.updateMusicState();
	}
	
	public void OnUpdateSoundState(bool isOn)
	{
		// Volume follows playerConfiguration.isSoundOn rather than the isOn argument: 1 when on, 0
		// when off.
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			NGUITools.soundVolume = 1;
		}
		else
		{
			NGUITools.soundVolume = 0;
		}
	}
	
	public void OnUpdateLeftHandAimState(bool isOn)
	{
		// The layout is refreshed first, and updateData then re-hides the helpers for the new
		// side.
		this.GetComponent<LeftRightUIController>().OnUpdateDate();
		updateData();
	}
	
	public void ShowSuccessSignObject()
	{
		
		// Disables the HurtFadeController on this GameObject, fades each hideUIs entry to alpha 0
		// over 0.5 s, then shows the sign. ShowFailedSignObject does the same with the failed
		// sign.
		GetComponent<HurtFadeController>().enabled = false;
		foreach(GameObject item in hideUIs)
		{
			TweenAlphaGroup.Begin(item,0.5f,0);
		}
		
		successSignObject.SetActive(true);
	}
	
	public void ShowFailedSignObject()
	{
		GetComponent<HurtFadeController>().enabled = false;
		foreach(GameObject item in hideUIs)
		{
			TweenAlphaGroup.Begin(item,0.5f,0);
		}
		
		failedSignObject.SetActive(true);
	}
	
	
	public void OnChangeWeapon(string name)
	{
		// The weapon name doubles as the sprite name. currentWeapon is dereferenced by OnBuyAmmo,
		// so this must run before any ammo purchase.
		weapinSprite.spriteName = name;
		currentWeapon = GameSetting.GetInstance().weaponWithName(name);
	}
	
	public void GotHurt(float angle)
	{
		hurtDirectorController.GotHurt(angle);
	}
	
	public void ShowHeadShot(int gold)
	{
		headShotUIController.ShowHeadShot(gold);
		// The headshot sound is not restarted while it is still playing, and it plays only when
		// sound is on.
		if(!endlessSniperController.headShootSource.isPlaying)
		{
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			{
				endlessSniperController.headShootSource.Play();
			}
		}
	}
	
	public void OnChangeFireRate(float fireRate)
	{
		headShotUIController.fireRate = fireRate;
	}
	
	public void OnUpdateKillStreak(int num)
	{
		killStreakUIController.ShowKillStreak(num);
	}
	
	public void OnBuyAmmo()
	{
		// Buying requires a non-melee weapon, no golden clip equipped (empty itemId) and
		// controller ammo below 999. If buyAmmo reports success, flying gold shows cost.cash next
		// to the weapon sprite, the ammo readout is refreshed and the purchase sound plays.
		if(!currentWeapon.isMelee)
		{
			if(GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length <= 0)
			{
				if(endlessSniperController.currentAmmo() < 999)
				{
			
			
					Debug.Log("OnBuyAmmo");
					if(GameSetting.GetInstance().buyAmmo(currentWeapon))
					{
						Resource cost = currentWeapon.buyAmmoResource();
						
						GameObject flyObject = (GameObject)Instantiate(flyGoldOriginal);
						flyObject.transform.parent = weapinSprite.transform.parent;
						flyObject.transform.localPosition = weapinSprite.transform.localPosition+new Vector3(-100,-40,5);
						flyObject.transform.localScale = new Vector3(1,1,1);
						flyObject.GetComponent<FlyingGoldController>().startNegativeAnim(cost.cash,0.5f);
						
						endlessSniperController.updateWeaponAmmo();
						
						if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
						{
							AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("audio/buy_bullet"),endlessSniperController.transform.position);
						}
					}
				}
			}
		}
	}
	
	public void setTouchDisable()
	{
		// Turns off mouse, touch and keyboard input on the main UI camera. Nothing shown here
		// turns them back on.
		UICamera uicamera = UICamera.mainCamera.GetComponent<UICamera>();
		uicamera.useMouse = false;
		uicamera.useTouch = false;
		uicamera.useKeyboard = false;
	}
	
	public void OnNoAmmo()
	{
		// The tween is added only when none exists, so repeated calls leave the running one in
		// place.
		if(ammoObject.GetComponent<TweenAlphaGroup>() == null)
		{
			ammoObject.AddComponent<TweenAlphaGroup>();
		}
	}
	
	public void ShowBit()
	{
		dogBitController.ShowBit();
	}
	
	public void ShowClaw( bool isLeft)
	{
		clawController.ShowClaw(isLeft);
	}
	
	public AudioClip btn1;
	public void PlayButton1Sound()
	{
		// Button sounds play at the controller's position and only when sound is on.
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint(btn1,endlessSniperController.transform.position);
		}
	}
	public AudioClip btn2;
	public void PlayButton2Sound()
	{
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint(btn2,endlessSniperController.transform.position);
		}
	}
	public AudioClip back;
	public void PlayButtonBackSound()
	{
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint(back,endlessSniperController.transform.position);
		}
	}
	
	public void OnUpdateFV(float val)
	{
		// Field-of-view changes reach the controller only while the scope overlay is visible.
		if(isShowingSniper)
		{
			endlessSniperController.OnUpdateFV(val);	
		}
	}
	IEnumerator showEndlessSniperDelay()
	{
		yield return new WaitForSeconds(0.5f);
		showEndlessSniper();
	}
	/// <summary>
	/// Fades the overlay to alpha 1 over 0.3 s and re-enables its child colliders so its buttons
	/// take input again. hideEndlessSniper reverses both, which stops the invisible overlay from
	/// catching touches.
	/// </summary>
	public void showEndlessSniper()
	{
		TweenAlpha.Begin(endlessSniper,0.3f,1);
		Collider[] allColliders = endlessSniper.GetComponentsInChildren<Collider>();
		foreach(Collider item in allColliders)
		{
			item.enabled = true;
		}
		isShowingSniper = true;
		endlessSniperController.changeToScopeMode();
		
	}
	public void hideEndlessSniper()
	{
		TweenAlpha.Begin(endlessSniper,0.3f,0);
		Collider[] allColliders = endlessSniper.GetComponentsInChildren<Collider>();
		foreach(Collider item in allColliders)
		{
			item.enabled = false;
		}
		isShowingSniper = false;
		endlessSniperController.changeToNonScopeMode();
	}
	
	public void OnReloadUI(float duration)
	{
		StartCoroutine(reloadUI(duration));
	}
	IEnumerator reloadUI(float duration)
	{
		// Remembers whether the scope was up when the reload began. For example, with duration 2
		// the overlay hides, the reload view runs for 2 s, and the overlay returns only if it was
		// up at the start.
		bool isShowing = isShowingSniper;
		if(isShowing)
		{
			hideEndlessSniper();	
		}
		endlessSniperReloadViewController.startReload(duration);
		
		yield return new WaitForSeconds(duration);
		
		
		
		if(isShowing)
		{
			showEndlessSniper();
		}
	}
	
	//view
	
	public void updateWave(int wave)
	{
		// The wave number is written into missionTimeLabel.
		missionTimeLabel.text = wave.ToString();
	}
	
	public void ShowDamage(int damage)
	{
		// Random.Range with ints excludes the maximum, so 100 damage displays as 100 to 109. The
		// position is jittered by -5 to 4 around (26, 16).
		damage += Random.Range(0,10);
		GameObject flyingDamageObject = (GameObject)Instantiate(flyingDamage);
		flyingDamageObject.transform.parent = warningObjectParent;
		flyingDamageObject.transform.localScale = new Vector3(1f,1f,1f);
		flyingDamageObject.transform.localPosition = new Vector3(26+Random.Range(-5,5),16+Random.Range(-5,5),0);
		flyingDamageObject.GetComponent<FlyingDamageViewController>().setDamage(damage);
	}
	
	public GameObject bestWave;
	public Transform bestWaveParent;
	/// <summary>
	/// Set while the best-wave panel is open so OnPause is refused, and cleared in OnBestWaveClose.
	/// </summary>
	private bool isBestWaveOn = false;
	public void ShowBestWave(int wave,Resource resource,int exp)
	{
		isBestWaveOn = true;
		GameObject bestWaveObject = (GameObject)Instantiate(bestWave);
		bestWaveObject.gameObject.name = "bestWave_C";
		bestWaveObject.transform.parent = bestWaveParent;
		bestWaveObject.transform.localScale = new Vector3(1f,1f,1f);
		bestWaveObject.transform.localPosition = new Vector3(0,0,-25);
		bestWaveObject.SetActive(true);
		
		// The view controller's fields are filled before its updateData runs, and the controller
		// is paused after the panel is built.
		bestWaveObject.GetComponent<EndlessSniperBestWaveViewController>().wave = wave;
		bestWaveObject.GetComponent<EndlessSniperBestWaveViewController>().resource = resource;
		bestWaveObject.GetComponent<EndlessSniperBestWaveViewController>().exp = exp;
		bestWaveObject.GetComponent<EndlessSniperBestWaveViewController>().endlessSniperUIManager = this;
		
		bestWaveObject.GetComponent<EndlessSniperBestWaveViewController>().updateData();
		
		if(endlessSniperController != null)
		{
			endlessSniperController.OnPause();
		}
		
		
	}
	
	public void OnBestWaveClose()
	{
		// Resumes the controller and clears the flag, after which OnPause works again.
		if(endlessSniperController != null)
		{
			endlessSniperController.OnContinue();
		}
		isBestWaveOn = false;
	}
	
}
