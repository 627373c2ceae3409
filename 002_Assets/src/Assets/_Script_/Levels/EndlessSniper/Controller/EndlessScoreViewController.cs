/*
 * Shows the end-of-run results screen for endless sniper mode. It reads the run's MissionReward
 * from LevelController, or builds test values when none was passed. It ranks the run by wave,
 * credits currency and experience to the player configuration and saves. It then starts staggered
 * coroutines that slide the stat rows in from off-screen, count the numbers up, fill the XP bar,
 * and finally reveal rewards and any level-up award. startInit must run before those coroutines,
 * because it records each row's resting position before moving the row away. Closing stays blocked
 * until canClose is set, either at the end of downAnimation or through OnLevelupClosed.
 */
using UnityEngine;
using System.Collections;

public class EndlessScoreViewController : MonoBehaviour {
	public UILabel missionTime;
	public UILabel kills;
	public UILabel headshots;
	public UISlider xpBar;
	public UISprite rankSprite;
	
	public GameObject rankGameObject;

	public GameObject missionTimeGameObject;
	public GameObject killsGameObject;
	public GameObject headshotsGameObject;
	public GameObject xpGameObject;
	public GameObject touchToContinueSprite;

	public UIRoot root;
	public GameObject downObject;
	public GameObject dividerObject;
	
	public UILabel levelSprite;
	
	public int testExp = 200;
	public int testMissionTime = 100;
	public int testKills = 20;
	public int testHeadshots = 10;
	public float testOriginalXpRate = 0.3f;
	public float testAddedXpRate = 0.3f;
	
	public bool canClose = false;
	public UILabel waveLabel;
	
	MissionReward missionReward;
	public ScoreSlotItem goldSlot;
	public ScoreSlotItem cashSlot;
	public ScoreSlotItem itemSlot;
	public UIGrid slotGrid;
	
	public AudioClip moveInClip;
	public AudioClip scoreClip;
	public AudioSource numAudioSource;
	
	public AudioClip levelUpClip;
	
	public GameObject levelUpNotificationObject;
	
	Vector3 missionTimeGameObjectPosition;
	Vector3 killsGameObjectPosition;
	Vector3 headshotsGameObjectPosition;
	Vector3 xpGameObjectPosition;
	
	Vector3 downObjectPosition;
	
	float XPRate;
	float originalXPRate;
	int level;
	int originalLevel;
	bool hasLevelup;
	
	Resource zombieKillAddResource;
	Resource headshotAddResource;
	Resource totalResource;
	
	public GameObject gloveSignObject;
	void Start () {
		// All the coroutines wait with WaitForSeconds, which uses scaled time, so a timeScale left
		// at zero by gameplay would stall the whole sequence.
		Time.timeScale = 1.0f;
		
		
		// The cast yields null when transmitObject is missing or is not a MissionReward, and the
		// test fallback below covers that case.
		missionReward = LevelController.GetInstance().transmitObject as MissionReward;
		
		
		if(missionReward == null)
		{
			missionReward = new MissionReward();
			missionReward.time = testMissionTime;
			missionReward.kills = testKills;
			missionReward.headshots = testHeadshots;
			missionReward.exp = testExp;
			
			missionReward.isSuccess = true;
			
			missionReward.lostHP = 0;	
			
			missionReward.endlessResource = new Resource(999,999);
			
		}	
		
		startInit();
		
		StartCoroutine(moveMissionTime());
		StartCoroutine(moveKills());
		StartCoroutine(moveHeadshots());
		StartCoroutine(moveXp());
		
		StartCoroutine(wordAnimation());
		StartCoroutine(downAnimation());
		
		// The cursor is unlocked and shown so the results screen can be clicked.
		Screen.lockCursor = false;
		Screen.showCursor = true;
		
		GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;
	}
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnClose ();
		}
	}
	
	void startInit()
	{
		

		// Rank thresholds by wave: 1–5 give C, 6–20 give B, 21–40 give A, and anything higher
		// gives S; for example, wave 21 gives A.
		MissionReward.Rank rank;
		if(missionReward.wave <= 5)
		{
            rank = MissionReward.Rank.C;
		}
		else if(missionReward.wave <= 20)
		{
            rank =MissionReward.Rank.B;
		}
		else if(missionReward.wave <= 40)
		{
			rank = MissionReward.Rank.A;
		}
		else
		{
			rank = MissionReward.Rank.S;    
		}
		
		
			
		Resource missionResource = missionReward.endlessResource;
		// Keeps the best endless wave reached so far in the player configuration, which is
		// persisted by the save call later in this method.
		if(missionReward.wave>GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave)
		{
			GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = missionReward.wave;
		}
		// Reports the reached wave as an analytics event.
		ThirdPartUtil.CountlyEvent("ENDLESSSNIPER", "WAVE", missionReward.wave.ToString());
		
		zombieKillAddResource = missionReward.resource;
		
		headshotAddResource = new Resource(0,missionReward.headshotCash);
		
		// totalResource is the figure the slots count up to. Only missionResource is added to the
		// player's resource here, while the kill and headshot parts count toward the displayed
		// total.
		totalResource = missionResource+zombieKillAddResource+headshotAddResource;
		
		GameSetting.GetInstance().playerConfiguration.resource += missionResource;
		
		Debug.Log("missionResouce:"+missionResource.gold+"head:"+totalResource.gold+" zombieKillAddResource:"+zombieKillAddResource.gold);

		// A slot whose total is zero is hidden, and downAnimation checks activeSelf so it never
		// starts a count on a hidden slot.
		if(totalResource.cash>0)
		{
			// The cash count starts at the endless reward alone and later climbs to
			// totalResource.cash, so the kill and headshot bonus appears as the increase.
			cashSlot.label.GetComponent<WordCountAnimation>().startNum = missionResource.cash;
		}
		else
		{
			cashSlot.gameObject.SetActive(false);
		}
		
		if(totalResource.gold>0)
		{
			goldSlot.label.GetComponent<WordCountAnimation>().startNum = missionResource.gold;
		}
		else
		{
			goldSlot.gameObject.SetActive(false);
		}
		
		// Repositioning runs after the slots are hidden so that the remaining slots close the gap.
		slotGrid.Reposition();
		
		
		itemSlot.gameObject.SetActive(false);
		
		
		waveLabel.text = "wave "+missionReward.wave;
		
		rankSprite.spriteName = "score_"+rank.ToString();
		
		// The level and rate are read both before and after adding experience, so the XP bar can
		// animate from the old state to the new one.
		originalXPRate = GameSetting.GetInstance().playerConfiguration.GetLevelRate();
		
		originalLevel = GameSetting.GetInstance().playerConfiguration.GetLevel();
			
		GameSetting.GetInstance().playerConfiguration.experience += missionReward.exp;
		
		XPRate = GameSetting.GetInstance().playerConfiguration.GetLevelRate();
		
		level = GameSetting.GetInstance().playerConfiguration.GetLevel();	
		
		// On a level-up, transmitObject is replaced with the new-weapon check result, so the next
		// scene receives that result instead of the MissionReward.
		if(originalLevel < level)
		{
			LevelController.GetInstance().transmitObject = GameSetting.GetInstance().checkNewWeapon(originalLevel,level);
			hasLevelup = true;
		}
		
		else
		{
			hasLevelup = false;	
		}
		
		Debug.Log("originalXPRate:"+originalXPRate+" "+XPRate+" "+GameSetting.GetInstance().playerConfiguration.experience+" "+originalLevel);
		
		// Resting positions are captured before the rows are moved off-screen; the move-in
		// coroutines tween back to these saved world positions.
		missionTimeGameObjectPosition = missionTimeGameObject.transform.position;
		killsGameObjectPosition = killsGameObject.transform.position;
		headshotsGameObjectPosition = headshotsGameObject.transform.position;
		xpGameObjectPosition = xpGameObject.transform.position;
		
		downObjectPosition = downObject.transform.position;
		
		// Places the lower panel at the bottom edge of the UI root in local space, from where
		// downAnimation raises it back to its saved position.
		downObject.transform.localPosition = new Vector3(0,-root.manualHeight/2,0);
		

		xpBar.sliderValue = originalXPRate;
		
		xpBar.GetComponent<SlideBarValueAnimation>().startValue = originalXPRate;
		levelSprite.gameObject.SetActive(false);
		levelSprite.text = "Lv."+level;
		
		GameSetting.GetInstance().save();
		
		// This places rows 450 units past the left edge; for example, a fixed width of 960 gives
		// an x of -930.
		float outScreenPosition = -root.GetFixedWidth()/2.0f-450;
		
		missionTimeGameObject.transform.localPosition = new Vector3(outScreenPosition,missionTimeGameObject.transform.localPosition.y,missionTimeGameObject.transform.localPosition.z);
		killsGameObject.transform.localPosition = new Vector3(outScreenPosition,killsGameObject.transform.localPosition.y,killsGameObject.transform.localPosition.z);
		headshotsGameObject.transform.localPosition = new Vector3(outScreenPosition,headshotsGameObject.transform.localPosition.y,headshotsGameObject.transform.localPosition.z);
		
		xpGameObject.transform.localPosition = new Vector3(outScreenPosition,xpGameObject.transform.localPosition.y,xpGameObject.transform.localPosition.z);	
		
		missionTime.GetComponent<WordCountAnimation>().endNum = missionReward.time;
		kills.GetComponent<WordCountAnimation>().endNum = missionReward.kills;
		headshots.GetComponent<WordCountAnimation>().endNum = missionReward.headshots;
	}
	
	/// <summary>
	/// The row coroutines start at 0.5, 0.6, 0.7 and 0.8 seconds. Each slides in over 0.15 seconds
	/// and starts its count 0.3 seconds after the slide begins.
	/// </summary>
	IEnumerator moveMissionTime()
	{
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(missionTimeGameObject,missionTimeGameObjectPosition,0.15f);
		NGUITools.PlaySound(moveInClip);
		yield return new WaitForSeconds(0.3f);
		missionTime.GetComponent<WordCountAnimation>().startAnimation = true;
	}
	
	IEnumerator moveKills()
	{
		yield return new WaitForSeconds(0.6f);
		iTween.MoveTo(killsGameObject,killsGameObjectPosition,0.15f);
		NGUITools.PlaySound(moveInClip);
		yield return new WaitForSeconds(0.3f);
		kills.GetComponent<WordCountAnimation>().startAnimation = true;
	}
	IEnumerator moveHeadshots()
	{
		yield return new WaitForSeconds(0.7f);
		iTween.MoveTo(headshotsGameObject,headshotsGameObjectPosition,0.15f);
		NGUITools.PlaySound(moveInClip);
		yield return new WaitForSeconds(0.3f);
		headshots.GetComponent<WordCountAnimation>().startAnimation = true;
	}
	IEnumerator moveXp()
	{
		yield return new WaitForSeconds(0.8f);
		iTween.MoveTo(xpGameObject,xpGameObjectPosition,0.15f);
		NGUITools.PlaySound(moveInClip);
		yield return new WaitForSeconds(0.3f);
		
		
		// The end value adds one unit for each level gained. For example, a start at 0.3 with one
		// level-up to a rate of 0.2 gives an end of 1.2.
		xpBar.GetComponent<SlideBarValueAnimation>().endValue = XPRate+level-originalLevel;
		float xpBarTime = xpBar.GetComponent<SlideBarValueAnimation>().endValue - xpBar.GetComponent<SlideBarValueAnimation>().startValue;
		// The duration is half the distance travelled; in the example above, (1.2 - 0.3) / 2 gives
		// 0.45 seconds before the level label appears.
		xpBarTime/=2;
		
	
		xpBar.GetComponent<SlideBarValueAnimation>().duration = xpBarTime;
		xpBar.GetComponent<SlideBarValueAnimation>().startAnimation = true;
		yield return new WaitForSeconds(xpBarTime);
		levelSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Starts at 2.5 seconds, after every row has slid in. It raises the lower panel, flashes the
	/// kill and headshot labels for one second, then counts the currency slots up to their totals.
	/// </summary>
	IEnumerator downAnimation()
	{
		yield return new WaitForSeconds(2.5f);
		
		dividerObject.SetActive(true);
		iTween.MoveTo(downObject,downObjectPosition,0.3f);
		
		yield return new WaitForSeconds(0.3f);
		kills.GetComponent<TweenAlpha>().enabled = true;
		headshots.GetComponent<TweenAlpha>().enabled = true;
		
		yield return new WaitForSeconds(1.0f);
		kills.GetComponent<TweenAlpha>().enabled = false;
		headshots.GetComponent<TweenAlpha>().enabled = false;
		
		if(goldSlot.gameObject.activeSelf)
		{
			goldSlot.label.gameObject.GetComponent<WordCountAnimation>().endNum = totalResource.gold;
			goldSlot.label.gameObject.GetComponent<WordCountAnimation>().startAnimation = true;
		}
		if(cashSlot.gameObject.activeSelf)
		{
			cashSlot.label.gameObject.GetComponent<WordCountAnimation>().endNum = totalResource.cash;
			cashSlot.label.gameObject.GetComponent<WordCountAnimation>().startAnimation = true;
		}
		
		
		
		
		// A recognized glove id picks its sign sprite. An unrecognized id still shows the sign
		// with whatever sprite it already had.
		WeaponConfiguration.Glove glove = GameSetting.GetInstance().gloveWithId(GameSetting.GetInstance().playerConfiguration.glove.itemId);
		if(glove != null)
		{
			gloveSignObject.SetActive(true);
			if(glove.id == "400001")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove30";	
			}
			if(glove.id == "400002")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove50";	
			}
			if(glove.id == "400003")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove100";	
			}
		}
		else
		{
			gloveSignObject.SetActive(false);
		}
		
		touchToContinueSprite.SetActive(true);
		// Without a level-up, the screen can be closed at once. Otherwise closing waits for
		// OnLevelupClosed.
		if(!hasLevelup)
		{
			canClose = true;
		}
		else
		{
			levelUpNotificationObject.gameObject.SetActive(true);
			// Awards are indexed by originalLevel - 1, clamped to 0, and fall back to the last
			// entry when that index runs past the table. For example, rising from level 3 uses
			// index 2.
			int tLevel = originalLevel-1;
			if(tLevel<0){
				tLevel = 0;	
			}
			if(GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length>tLevel)
			{
			    levelUpNotificationObject.GetComponent<LevelupController>().award = GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[tLevel];
			}
			else
			{
				levelUpNotificationObject.GetComponent<LevelupController>().award = GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length-1];    
			}
			// The notification receives this GameObject, which gives it a path back to
			// OnLevelupClosed.
			levelUpNotificationObject.GetComponent<LevelupController>().scoreControllerGameObject = this.gameObject;
			levelUpNotificationObject.GetComponent<LevelupController>().updateData();
			
			// The level-up award's items and currency are credited here, apart from the mission
			// rewards credited in startInit.
			GameSetting.GetInstance().rewardItems(levelUpNotificationObject.GetComponent<LevelupController>().award.item,
			                                      levelUpNotificationObject.GetComponent<LevelupController>().award.itemNum);
			
			GameSetting.GetInstance().addResource(new Resource(levelUpNotificationObject.GetComponent<LevelupController>().award.gold,
			                                      levelUpNotificationObject.GetComponent<LevelupController>().award.cash));
			
			
			NGUITools.PlaySound(levelUpClip);
		}
		
	}
	/// <summary>
	/// Reveals the rank badge at 2.0 seconds and plays the score sound 0.3 seconds later.
	/// </summary>
	IEnumerator wordAnimation()
	{
		yield return new WaitForSeconds(2.0f);
		rankGameObject.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		NGUITools.PlaySound(scoreClip);
	}
	/// <summary>
	/// Called once the level-up notification is dismissed; it unlocks OnClose.
	/// </summary>
	public void OnLevelupClosed()
	{
		canClose = true;
	}
	/// <summary>
	/// Reached from Escape in Update or from UI input. It does nothing until canClose is true, and
	/// then it loads the GamePanel scene.
	/// </summary>
	public void OnClose()
	{
		if(!canClose)
		{
		    return;	
		}
	
		Debug.Log("OnClose");
		LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
	}
}
