/*
 * Drives the in-game sniper HUD: it copies weapon, ammo, health, kill count, timer, grenade and
 * item state from the GameSetting singleton into NGUI widgets, and turns buttons and keyboard
 * shortcuts into player actions. updateData is the central refresh. It runs from Start and again
 * after item use, grenade throws, aiming, weapon switching and aim-hand changes, so the grenade
 * button, item slots and helper arrows follow the current configuration. Item and grenade use is
 * sent by SendMessage to itemMessageReciever, while firing, aiming, reloading, pausing and ammo
 * buying go through playerPropsManager. Most actions do nothing once storyController.isOver is
 * true. The pause overlay is created on demand and reports back through OnContinue and OnExit.
 */
using UnityEngine;

/// <summary>
/// Lets an item slot hand a tapped item back to its owner and read the current enemy type;
/// SnipUIManager registers itself on every slot in Start.
/// </summary>
public interface IUIItemSlotCallback {
	void OnUserItem( WeaponConfiguration.ShopItem item );
	SFSM_Sniper_Zombie.StoryEnemyType enemyType{get;}
}

public class SnipUIManager : MonoBehaviour, IPauseCallback,IUIItemSlotCallback {
	
	/// <summary>
	/// Target of every item and grenade SendMessage; Unity invokes the named method on each
	/// component of this GameObject.
	/// </summary>
	public GameObject itemMessageReciever;
	// grenade info
	public UISprite grenadeSprite;
	public UILabel grenadeNumLabel;
	public GameObject grenadeBtnObject;

	public Transform pauseUI;
	public Transform pauseUIParent;

	public PlayerPropsManager playerPropsManager;

	/// <summary>
	/// Set by updateData to the throw matching the equipped grenade; Update and _throwGrenade check
	/// it for null before invoking it.
	/// </summary>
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
	public UISprite ammoBg;
	public UILabel hasGoldenClipSign;
	public GameObject warningObject;
	public Transform warningObjectParent;

	/// <summary>
	/// Indexed in step with playerConfiguration.itemSlots in updateData, so it needs at least as
	/// many entries as the configuration has slots.
	/// </summary>
	public SnipUIItemSlot[] itemSlots;
	public HurtFadeController hurtFadeController;
	public SFSM_Sniper_Zombie.StoryEnemyType enemyType{get;set;}
	public GameObject successSignObject;
	public GameObject failedSignObject;
	public GameObject[] hideUIs;
	public UIFont redNumFont;
	public NewZombieTypeController newZombieTypeController;
	/// <summary>
	/// Guards hideNewZombieTypeController so its fade-out, resume and destroy happen once per
	/// ShowNewZombieTypeController.
	/// </summary>
	private bool isNewZombieTypeControllerOn;
	public StoryController storyController;
	public HurtDirectorController hurtDirectorController;
	public UISprite killAllOrProtectSprite;
	public HeadShotUIController headShotUIController;
	public KillStreakUIController killStreakUIController;
	private UserWeapon currentWeapon;
	public GameObject flyGoldOriginal;
	
	public bool hasProof=false;
	public CrossHairManager crossHairManager;
	public MissionNotificationController missionNotificationController;
	public GameObject ammoObject;
	public DogBitController dogBitController;
	public ClawController clawController;
	public GameObject switchWeaponHelperLeft;
	public GameObject switchWeaponHelperRight;
	public GameObject aimWeaponHelperLeft;
	public GameObject aimWeaponHelperRight;
	public GameObject switchBtn;
	/// <summary>
	/// Value of showLuckAmmo from the previous frame, so Update can react only when it changes.
	/// </summary>
	private bool lastShowLuckAmmo=false;
	public GameObject luckOfAmmoNotify;
	public AudioClip alertClip;
	public bool isEndlessSniper{get;set;}
	public bool showLuckAmmo{
		get{
			return playerPropsManager.showLuckAmmo;
		}
	}
	public bool showAimHelper=false;
	public bool showZombieAttractHelper=false;
	private bool _showZombieAttractToturial=false;
	public GameObject zombieAttractHelper;
	/// <summary>
	/// Turning the tutorial on also forces showZombieAttractHelper on; turning it off leaves the
	/// helper flag unchanged.
	/// </summary>
	public bool showZombieAttractToturial{
		get{
			return _showZombieAttractToturial;
		}
		set{
			_showZombieAttractToturial=value;
			if(_showZombieAttractToturial){
				showZombieAttractHelper=true;
			}
		}
	}
	/// <summary>
	/// Set when OnPause opens the overlay and cleared in OnContinue, so repeated pause requests
	/// cannot stack overlays.
	/// </summary>
	private bool isPauseUIOn;
	/// <summary>
	/// Registers this manager on every slot before the first updateData fills them, so slot taps
	/// reach OnUserItem.
	/// </summary>
	void Start () {
		isPauseUIOn=false;
		killNumLabel.text="0";
		missionTimeLabel.text="0:00";
		isEndlessSniper=false;
		foreach(SnipUIItemSlot item in itemSlots){
			item.iUIItemSlotCallback=this;
		}
		updateData();

	}
	//Throw Grenade
	private delegate void ThrowGrenade();
	/// <summary>
	/// Rebuilds every state-dependent widget from GameSetting and can be called any number of
	/// times; each branch sets both sides of a widget pair explicitly, so stale state from an
	/// earlier call is overwritten.
	/// </summary>
	public void updateData(){
		if(GameSetting.GetInstance().secondWeapon!=null &&
		   GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper){
			// With left-hand aiming the switch helper goes on the right, and the reverse for
			// right-hand aiming; the aim helper below uses the same side as the aiming hand
			// instead.
			if(GameSetting.GetInstance().playerConfiguration.isLeftHandAim){
				switchWeaponHelperLeft.SetActive(false);
				switchWeaponHelperRight.SetActive(true);
			}else{
				switchWeaponHelperRight.SetActive(false);
				switchWeaponHelperLeft.SetActive(true);
			}
		}else{
			switchWeaponHelperRight.SetActive(false);
			switchWeaponHelperLeft.SetActive(false);
		}
		if(showAimHelper){
			if(GameSetting.GetInstance().playerConfiguration.isLeftHandAim){
				aimWeaponHelperLeft.SetActive(true);
				aimWeaponHelperRight.SetActive(false);
			}else{
				aimWeaponHelperLeft.SetActive(false);
				aimWeaponHelperRight.SetActive(true);
			}
		}else{
			aimWeaponHelperLeft.SetActive(false);
			aimWeaponHelperRight.SetActive(false);
		}
		// The switch button needs both a main and a second weapon.
		if(GameSetting.GetInstance().secondWeapon==null ||
		   GameSetting.GetInstance().mainWeapon==null){
			switchBtn.SetActive(false);
		}else{
			switchBtn.SetActive(true);
		}
		// grenade info
		string curGrenadeId=GameSetting.GetInstance().
			playerConfiguration.grenade.itemId;
		WeaponConfiguration.ShopItem grenadeItem=null;
		// The button's message name and the throwGrenade delegate are set together, so the
		// on-screen grenade button and the M key or _throwGrenade fire the same grenade type.
		if(curGrenadeId==GameSetting.GetInstance().weaponConfiguration.normalGrenade.id){
			grenadeItem=GameSetting.GetInstance().weaponConfiguration.normalGrenade;
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName="throwNormalGrenade";
			throwGrenade=new ThrowGrenade(throwNormalGrenade);
		}else if(curGrenadeId==GameSetting.GetInstance().weaponConfiguration.highGrenade.id){
			grenadeItem=GameSetting.GetInstance().weaponConfiguration.highGrenade;
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName="throwHighGrenade";
			throwGrenade=new ThrowGrenade(throwHighGrenade);
		}else if(curGrenadeId==GameSetting.GetInstance().weaponConfiguration.burnGrenade.id){
			grenadeItem=GameSetting.GetInstance().weaponConfiguration.burnGrenade;
			grenadeBtnObject.GetComponent<UIButtonMessage>().functionName="throwBurnGrenade";
			throwGrenade=new ThrowGrenade(throwBurnGrenade);
		}else{
			Debug.LogError("Empty grenade");
		}
		if(grenadeItem!=null)
		{
			grenadeNumLabel.gameObject.SetActive(true);
			int grenadeNum=GameSetting.GetInstance().getPackItemNum(grenadeItem.id);
			grenadeNumLabel.text=grenadeNum.ToString();
			// Count turns green while at least one grenade is packed and red at zero.
			if(grenadeNum>0){
				grenadeNumLabel.color=new Color(159.0f/255.0f,230.0f/255.0f,89.0f/255.0f,1);
			}else{
				grenadeNumLabel.color=new Color(1,0,0,1);
			}
		}else{
			grenadeNumLabel.gameObject.SetActive(false);
		}

		if(!showZombieAttractToturial){
			// Normal mode: a slot with a non-empty itemId is shown and given the matching shop
			// item; an id matching none of the four items leaves item null, but the slot is still
			// shown and refreshed.
			for(var i=0;i<GameSetting.GetInstance().playerConfiguration.itemSlots.Length;i++){
				PlayerConfiguration.EquipSlot slot=GameSetting.GetInstance().playerConfiguration.itemSlots[i];
				if(slot!=null && slot.itemId !=null && slot.itemId.Length>0){
					WeaponConfiguration.ShopItem item=null;
					if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id){
						item=GameSetting.GetInstance().weaponConfiguration.headLargen;
					}
					if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id){
						item=GameSetting.GetInstance().weaponConfiguration.healthRecover;
					}
					if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id){
						item=GameSetting.GetInstance().weaponConfiguration.timeFreeze;
					}
					if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id){
						item=GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
					}
					
					itemSlots[i].gameObject.SetActive(true);
					itemSlots[i].item=item;
					itemSlots[i].updateData();
					// The health-recover check is attached only once per slot because updateData
					// runs repeatedly; it reads player state from playerPropsManager.
					if(itemSlots[i].gameObject.GetComponent<CheckHealthRecoverBtn>()==null &&
					   item==GameSetting.GetInstance().weaponConfiguration.healthRecover){
						CheckHealthRecoverBtn btn=itemSlots[i].gameObject.AddComponent
							<CheckHealthRecoverBtn>();
						btn.iPlayerState=playerPropsManager;
					}
				}else{
					itemSlots[i].gameObject.SetActive(false);
				}
			}
			zombieAttractHelper.SetActive(false);
		}else{
			// Tutorial mode: only slot 0 is shown, fixed to the zombie-attract item, and the
			// helper arrow follows showZombieAttractHelper.
			for(var i=0;i<GameSetting.GetInstance().playerConfiguration.itemSlots.Length;i++){
				if(i==0){
					itemSlots[i].gameObject.SetActive(true);
					itemSlots[i].item=GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
					itemSlots[i].updateData();
				}else{
					itemSlots[i].gameObject.SetActive(false);
				}

			}
			if(showZombieAttractHelper){
				zombieAttractHelper.SetActive(true);
			}else{
				zombieAttractHelper.SetActive(false);
			}

		}
	}
	void Update(){
	
		if(Input.GetKeyUp(KeyCode.M) && throwGrenade!=null){
			throwGrenade();
		}
		if(Input.GetKeyUp(KeyCode.N)){
			OnUserItem(GameSetting.GetInstance().weaponConfiguration.healthRecover);
		}
		if(Input.GetKeyUp(KeyCode.B)){
			OnUserItem(GameSetting.GetInstance().weaponConfiguration.headLargen);
		}
		if(Input.GetKeyUp(KeyCode.L)){
			OnUserItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
		}
		if(Input.GetKeyUp(KeyCode.K)){
			OnUserItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
		}

		if(Input.GetKeyUp(KeyCode.P)){
			OnPause();
		}
		if(Input.GetKeyUp(KeyCode.A)){
			OnBuyAmmo();
		}
		if(Input.GetKeyUp(KeyCode.I)){
			showWarningWord(null);
		}
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver){
			OnPause();
		}

		// The luck-of-ammo notice appears when showLuckAmmo turns true after the tutorials, at
		// most twice across saves: the stored counter goes 0, 1, 2 and then blocks it. It is
		// hidden when showLuckAmmo turns false.
		if(!lastShowLuckAmmo && showLuckAmmo 
		   && GameSetting.GetInstance().isTutorialsOver
		   && GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes<2){
			luckOfAmmoNotify.SetActive(true);
			GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes ++;
		}
		if(lastShowLuckAmmo && !showLuckAmmo){
			luckOfAmmoNotify.SetActive(false);
		}
		lastShowLuckAmmo=showLuckAmmo;
	}
	/// <summary>
	/// Chooses the message from the item's runtime type using is checks, so a subclass of any
	/// listed type also matches. After the zombie-attract item the helper is cleared, and the final
	/// updateData refreshes the counts and slots.
	/// </summary>
	public void OnUserItem(WeaponConfiguration.ShopItem item){
		if(storyController.isOver){
			return;
		}
		if(item is WeaponConfiguration.HeadLargen){
			itemMessageReciever.SendMessage("useHeadLargen");
			
		}
		if(item is WeaponConfiguration.HealthRecover){
			itemMessageReciever.SendMessage("healthRecover");
		}
		if(item is WeaponConfiguration.TimeFreeze){
			itemMessageReciever.SendMessage("timeFreeze");
			
		}
		if(item is WeaponConfiguration.ZombieAttractTarget){
			itemMessageReciever.SendMessage("throwZombieAttracTarget");
			if(showZombieAttractHelper){
				showZombieAttractHelper=false;
				updateData();
			}
		}
		if(item is WeaponConfiguration.NormalGrenade){
			itemMessageReciever.SendMessage("throwNormalGrenade");
		}
		if(item is WeaponConfiguration.HighGrenade){
			itemMessageReciever.SendMessage("throwHighGrenade");
		}
		if(item is WeaponConfiguration.BurnGrenade){
			itemMessageReciever.SendMessage("throwBurnGrenade");
		}
		updateData();
	}
	/// <summary>
	/// These three names match the functionName values set in updateData, so the grenade button
	/// reaches them by message; each refreshes afterwards so the count label drops.
	/// </summary>
	public void throwNormalGrenade(){
		if(storyController.isOver){
			return;
		}
		itemMessageReciever.SendMessage("throwNormalGrenade");
		updateData();
	}
	public void throwHighGrenade(){
		if(storyController.isOver){
			return;
		}
		itemMessageReciever.SendMessage("throwHighGrenade");
		updateData();
	}
	public void throwBurnGrenade(){
		if(storyController.isOver){
			return;
		}
		itemMessageReciever.SendMessage("throwBurnGrenade");
		updateData();
	}
	/// <summary>
	/// Opens only when no overlay is up and this HUD object is active. The overlay is placed under
	/// pauseUIParent at z -15 with this as its callback, and then the player is paused.
	/// </summary>
	public void OnPause(){
		if(!isPauseUIOn && gameObject.activeSelf)
		{
			if(storyController.isOver){
				return;
			}
			Transform pauseInstance=Instantiate(pauseUI) as Transform;
			pauseInstance.gameObject.name="PauseUI_C";
			pauseInstance.parent=pauseUIParent;
			pauseInstance.localScale=new Vector3(1,1,1);
			pauseInstance.localPosition=new Vector3(0,0,-15);
			pauseInstance.gameObject.SetActive(true);
			pauseInstance.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback=this;
			
			if(playerPropsManager!=null){
				playerPropsManager.OnPause();
			}
			
			isPauseUIOn=true;
		}
	}
	/// <summary>
	/// Opens the same overlay at z 0 without checking or setting isPauseUIOn and without pausing
	/// playerPropsManager.
	/// </summary>
	public void OnTutorialsPause(){
		if(storyController.isOver){
			return;
		}
		Transform pauseInstance=Instantiate(pauseUI) as Transform;
		
		pauseInstance.gameObject.name="PauseUI_C";
		
		pauseInstance.parent=pauseUIParent;
		
		pauseInstance.localScale=new Vector3(1,1,1);
		
		pauseInstance.localPosition=new Vector3(0,0,0);
		
		pauseInstance.gameObject.SetActive(true);
		
		pauseInstance.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback=this;
	}
	public void OnContinue(){
		isPauseUIOn=false;
		if(playerPropsManager!=null){
			playerPropsManager.OnContinue();
		}
	}
	/// <summary>
	/// Returns to the GamePanel scene only once tutorialsState is above 48. Time.timeScale is
	/// global and survives scene loads, so it is reset to 1 first.
	/// </summary>
	public void OnExit(){
		if(GameSetting.GetInstance().playerConfiguration.tutorialsState>48){
			Time.timeScale=1.0f;
			playerPropsManager.OnGameExit();
			LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
		}
	}
	public void OnStartFire(){
		if(!storyController.isOver){
			playerPropsManager.OnStartFire();
		}
	}
	/// <summary>
	/// Not gated on isOver, so a shot held when the story ends can still be released.
	/// </summary>
	public void OnStopFire(){
		playerPropsManager.OnStopFire();
	}
	public void _throwGrenade(){
		if(!storyController.isOver && throwGrenade!=null){
			throwGrenade();
		}
	}
	public void OnReload(){
		if(!storyController.isOver){
			playerPropsManager.OnReload();
		}
	}
	public void OnAim(){
		if(!storyController.isOver){
			playerPropsManager.OnAim();
		}
		if(showAimHelper){
			showAimHelper=false;
			updateData();
		}
	}
	public void OnSwipWeapon(){
		if(!storyController.isOver){
			playerPropsManager.OnSwipWeapon();
			GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper=false;
			updateData();
		}
	}
	/// <summary>
	/// A negative proof rate hides the proof bar and moves the health bar to y -30 in its place.
	/// </summary>
	public void OnUpdateHp(float healthRate,float proofRate){

		healthSlider.sliderValue=healthRate;
		proofSlider.sliderValue=proofRate;

		if(proofRate<0){
			proofGameObject.SetActive(false);
			healthGameObject.transform.localPosition=new Vector3(healthGameObject.transform.localPosition.x,
			                                                     -30.0f,
			                                                     0.0f);
		}else{
		}
		
	}
	/// <summary>
	/// Shows remaining over total, e.g. num 7 and sum 10 give "3/10". At 5 or fewer remaining the
	/// label switches to the red font and gets a new scale pulse from 15 to 10 on each call.
	/// </summary>
	public void OnUpdateKillNum(int num,int sum){
		killNumLabel.text=(sum-num).ToString()+"/"+sum.ToString();
		
		if(sum-num<=5){
			killNumLabel.font=redNumFont;
			TweenScale tween=killNumLabel.gameObject.AddComponent<TweenScale>();
			tween.duration=0.3f;
			tween.from=new Vector3(15.0f,15.0f,1.0f);
			tween.to=new Vector3(10.0f,10.0f,1.0f);
		}
	}
	/// <summary>
	/// Formats m:ss after clamping negatives to 0, e.g. 75.9 truncates to 75 and gives "1:15", and
	/// 5 gives "0:05". Under 11 seconds the label turns red and pulses.
	/// </summary>
	public void OnUpdateTime(float time){
		if(time<0){
			time=0;
		}
		int totalSeconds=(int)time;
		string minute=(totalSeconds/60).ToString();
		int second=totalSeconds%60;
		string secondText=second.ToString();
		if(second<10){
			secondText="0"+secondText;
		}
		
		missionTimeLabel.text=minute+":"+secondText;
		
		if(time<11){
			TweenScale tween=missionTimeLabel.gameObject.AddComponent<TweenScale>();
			tween.duration=0.3f;
			tween.from=new Vector3(15.0f,15.0f,1.0f);
			tween.to=new Vector3(10.0f,10.0f,1.0f);
			
			missionTimeLabel.font=redNumFont;
		}
		
		
	}
	public void OnUpdateWeapon(string name){
			

	}
	/// <summary>
	/// Max is capped at 999 for display. Infinite ammo shows "=", and a golden clip shows the count
	/// with a blank max and the clip sign.
	/// </summary>
	public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip){
		ammoBg.spriteName="bullets";
		if(max>999){
			max=999;
		}
		if(!isInfinity){
			if(!hasGoldenClip){
				ammoLabel.text=string.Empty+ammo+"/";
				ammo2Label.text=max.ToString();
				hasGoldenClipSign.gameObject.SetActive(false);
			}else{
				ammoLabel.text=string.Empty+ammo+"/";
				ammo2Label.text=string.Empty;
				hasGoldenClipSign.gameObject.SetActive(true);
			}
		}else{
			ammoLabel.text="=";
			ammo2Label.text=string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Splits fuel into whole units and truncated hundredths with no zero padding, e.g. 3.5 shows
	/// "3." and "50", while 2.25 shows "2." and "25".
	/// </summary>
	public void OnUpdateOil(float ammo,bool hasGoldenClip){
		ammoBg.spriteName="oilFrame";
		if(!hasGoldenClip){
			int ammoNumber=(int)ammo;
			int ammo2Number=(int)((ammo - ammoNumber)* 100);
			ammoLabel.text=string.Empty+ammoNumber+".";
			ammo2Label.text=ammo2Number.ToString();
			hasGoldenClipSign.gameObject.SetActive(false);
		}else{
			ammoLabel.text="=";
			ammo2Label.text=string.Empty;
			hasGoldenClipSign.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Normal stories hide the timer and all other types hide the kill count; the stored enemyType
	/// is what item slots read through the interface.
	/// </summary>
	public void setStoryType(SFSM_Sniper_Zombie.StoryType type,SFSM_Sniper_Zombie.StoryEnemyType enmyType){
		if(type==SFSM_Sniper_Zombie.StoryType.Normal){
			missionTimeObject.SetActive(false);
		}else{
			killNumObject.SetActive(false);
		}
		if(enmyType==SFSM_Sniper_Zombie.StoryEnemyType.ZomibeAndHumen){
			killAllOrProtectSprite.spriteName="xueliang";
			killAllOrProtectSprite.MakePixelPerfect();
		}else{
			killAllOrProtectSprite.spriteName="xueliang";
			killAllOrProtectSprite.MakePixelPerfect();
		}
		enemyType=enmyType;
	}
	/// <summary>
	/// Spawns a warning instance under warningObjectParent at local origin and scale 1, and plays
	/// the alert clip at NGUI's sound volume.
	/// </summary>
	public void showWarningWord(string word){
		GameObject objectInstance=Instantiate(warningObject) as GameObject;
		objectInstance.transform.parent=warningObjectParent;
		objectInstance.transform.localPosition=new Vector3(0f,0f,0f);
		objectInstance.transform.localScale=new Vector3(1f,1f,1f);
		NGUITools.PlaySound(alertClip);
	}
	/// <summary>
	/// The log reads words[0], so the array needs at least one entry.
	/// </summary>
	public void showMissionWords(string[] words){
		Debug.Log("showMissionWords:"+words.Length+" 1:"+words[0]);
		missionNotificationController.ShowNotification(words);
	}
	public void OnHurt(int hp){
		hurtFadeController.startHurt(hp);
	}
	public void OnUpdateSensitivity(float val){
		playerPropsManager.OnUpdateSensitivity();
	}
	public void OnUpdateMusicState(bool isOn){
		playerPropsManager.updateMusicState();
	}
	/// <summary>
	/// Volume follows the saved isSoundOn flag, which the pause overlay writes before calling here.
	/// </summary>
	public void OnUpdateSoundState(bool isOn){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			NGUITools.soundVolume=1.0f;
		}else{
			NGUITools.soundVolume=0.0f;
		}
	}
	public void OnUpdateLeftHandAimState(bool isOn){
		GetComponent<LeftRightUIController>().OnUpdateDate();
		updateData();
	}
	/// <summary>
	/// Disables the HurtFadeController on this GameObject and fades each hideUIs object to alpha 0
	/// over 0.5 s before the sign appears.
	/// </summary>
	public void ShowSuccessSignObject(){
		GetComponent<HurtFadeController>().enabled=false;
		foreach(GameObject obj in hideUIs){
			TweenAlphaGroup.Begin(obj,0.5f,0);
		}
		successSignObject.SetActive(true);
		
	}
	public void ShowFailedSignObject(){
		GetComponent<HurtFadeController>().enabled=false;
		foreach(GameObject obj in hideUIs){
			TweenAlphaGroup.Begin(obj,0.5f,0);
		}
		failedSignObject.SetActive(true);
		
	}
	public void OnChangeWeapon(string name){
		weapinSprite.spriteName=name;
		currentWeapon=GameSetting.GetInstance().weaponWithName(name);
	}

	/// <summary>
	/// Fades the panel in to 0.8 alpha and pauses the player; the mission resumes only through
	/// hideNewZombieTypeController.
	/// </summary>
	public void ShowNewZombieTypeController(string[] zombies){
		isNewZombieTypeControllerOn=true;
		newZombieTypeController.gameObject.SetActive(true);
		newZombieTypeController.snipUIManager=this;
		newZombieTypeController.setZombies(zombies);
		TweenAlpha tween=newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
		tween.duration=0.5f;
		tween.from=0.0f;
		tween.to=0.8f;
		playerPropsManager.OnPause();
	}
	/// <summary>
	/// Fades out over 0.5 s and destroys the panel after the same delay so the fade can finish,
	/// then resumes the player and the mission.
	/// </summary>
	public void hideNewZombieTypeController(){
		if(isNewZombieTypeControllerOn){
			TweenAlpha tween=newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
			tween.duration=0.5f;
			tween.from=0.8f;
			tween.to=0.0f;
			playerPropsManager.OnContinue();
			storyController.continueMission();
			Destroy(newZombieTypeController.gameObject,0.5f);
			isNewZombieTypeControllerOn=false;
		}
	}
	public void GotHurt(float angle){
		hurtDirectorController.GotHurt(angle);
	}
	public void ShowHeadShot(int gold){
		headShotUIController.ShowHeadShot(gold);
		if(!playerPropsManager.headShootSource.isPlaying 
		   && GameSetting.GetInstance().playerConfiguration.isSoundOn){
			playerPropsManager.headShootSource.Play();
		}
	}
	public void OnChangeFireRate(float fireRate){
		headShotUIController.fireRate=fireRate;
	}
	public void OnUpdateKillStreak(int num){
		killStreakUIController.ShowKillStreak(num);
	}
	/// <summary>
	/// Buys only for a non-melee weapon, with no golden clip equipped and below 999 rounds. buyAmmo
	/// comes last in the &amp;&amp; chain, so it is charged only when the others pass.
	/// currentWeapon is set by OnChangeWeapon, which must run first.
	/// </summary>
	public void OnBuyAmmo(){
		if(currentWeapon.isMelee == false
		   &&GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length <= 0 
		   && playerPropsManager.currentAmmo()<999
		   && GameSetting.GetInstance().buyAmmo(currentWeapon)){
			Resource cost=currentWeapon.buyAmmoResource();
			// A flying-gold animation starts just left of and below the weapon icon and shows the
			// spent cash, then the weapon's ammo display is refreshed.
			GameObject flyGoldInstance=Instantiate(flyGoldOriginal) as GameObject;
			flyGoldInstance.transform.parent=weapinSprite.transform.parent;
			flyGoldInstance.transform.localPosition=weapinSprite.transform.localPosition+new Vector3(-100.0f,-40.0f,5.0f);
			flyGoldInstance.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			FlyingGoldController controller=flyGoldInstance.GetComponent<FlyingGoldController>();
			controller.startNegativeAnim(cost.cash,0.5f);
			playerPropsManager.updateWeaponAmmo();
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				AudioSource.PlayClipAtPoint(Resources.Load("audio/buy_bullet") as AudioClip,playerPropsManager.transform.position);
			}
		}
	}
	public void setTouchDisable(){
		UICamera camera=UICamera.mainCamera.GetComponent<UICamera>();
		camera.useMouse=false;
		camera.useTouch=false;
		camera.useKeyboard=false;
	}
	/// <summary>
	/// Adds the alpha tween only when none is attached, so repeated out-of-ammo events do not stack
	/// tweens.
	/// </summary>
	public void OnNoAmmo(){
		if(ammoObject.GetComponent<TweenAlphaGroup>()==null){
			ammoObject.AddComponent<TweenAlphaGroup>();
		}
	}
	public void ShowBit(){
		dogBitController.ShowBit();
	}
	public void ShowClaw(bool isLeft){
		clawController.ShowClaw(isLeft);
	}
	public AudioClip btn1;
	public AudioClip btn2;
	public AudioClip back;
	/// <summary>
	/// Button sounds play at the player's position and only while sound is enabled.
	/// </summary>
	public void PlayButton1Sound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			AudioSource.PlayClipAtPoint(btn1,playerPropsManager.transform.position);
		}
	}
	public void PlayButton2Sound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			AudioSource.PlayClipAtPoint(btn2,playerPropsManager.transform.position);
		}
	}
	public void PlayButtonBackSound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			AudioSource.PlayClipAtPoint(back,playerPropsManager.transform.position);
		}
	}
}
