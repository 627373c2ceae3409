/*
 * Runs the endless sniper mission panel, which shows the two weapon choices, their lock state, the
 * best wave reached, the next three milestone rewards and a start button. The chosen weapon is
 * stored in playerConfiguration.endlessSniperWeaponIndex, with 0 meaning none, 1 meaning Sniper
 * and 2 meaning SVD, and each select handler calls updateData to redraw the panel from that stored
 * state. Selecting and starting both require player level 4 or higher. The weapon info handlers
 * put the weapon in LevelController.transmitObject, open the weapon manager through gameEntry and
 * then destroy the panel.
 */
using UnityEngine;
using System.Collections;
 
public class EndlessSniperMissionViewController : MonoBehaviour
{
    public GameEntry gameEntry;
    public UISprite sniperBg;
    public UISprite sniperSprite;
    public UISprite svdBg;
    public UISprite svdSprite;
    public UILabel maxEndlessSniperWaveLabel;
    public UILabel waveNameLabel;
    public UILabel unlockLabel;
    public GameObject helper;
    /// <summary>
    /// updateData reads rewards[0] to rewards[2], so this array must hold at least three entries.
    /// </summary>
    public EndlessSniperMissionWaveRewardViewController[] rewards;
    public GameObject startBtn;

    /// <summary>
    /// ws1 shows the Sniper's star rating and ws2 shows the SVD's; updateData hides either one
    /// while its weapon is not owned.
    /// </summary>
    public	UIWeaponStarController ws1;
	public	UIWeaponStarController ws2;

	public	UISprite leftWeaponInfoSprite;
	public	UISprite rightWeaponInfoSprite;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The tap is ignored unless the Sniper is owned and the player is at least level 4; otherwise
    /// it stores index 1 and redraws.
    /// </summary>
    public void OnSelectSniper()
    {
        if(GameSetting.GetInstance().weaponWithName("Sniper").hasWeapon() && GameSetting.GetInstance().playerConfiguration.GetLevel() >= 4)
        {
            GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex = 1;
            updateData();
        }
    }

    /// <summary>
    /// Works like OnSelectSniper, but requires the SVD and stores index 2.
    /// </summary>
    public void OnSelectSVD()
    {
        if (GameSetting.GetInstance().weaponWithName("SVD").hasWeapon() && GameSetting.GetInstance().playerConfiguration.GetLevel() >= 4)
        {
            GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex = 2;
             updateData();
        }

    }
	
	/// <summary>
	/// Rebuilds every widget from GameSetting alone, so it can be called again at any time. Later
	/// steps override earlier ones, so the order of these blocks matters.
	/// </summary>
	public void updateData(){
		if (GameSetting.GetInstance().playerConfiguration.GetLevel() >= 4) {
			waveNameLabel.gameObject.SetActive(true);
			maxEndlessSniperWaveLabel.gameObject.SetActive(true);
			unlockLabel.gameObject.SetActive (false);
			startBtn.SetActive(true);
		} else {
			startBtn.SetActive (false);
			waveNameLabel.gameObject.SetActive(false);
			maxEndlessSniperWaveLabel.gameObject.SetActive(false);
			unlockLabel.gameObject.SetActive (true);
		}

		// An index outside 0 to 2 matches none of these blocks, and both highlight backgrounds
		// keep whatever state they had before.
		if (GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 0) {
			sniperBg.gameObject.SetActive(false);
			svdBg.gameObject.SetActive(false);
		} 

		if (GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 1) {
			sniperBg.gameObject.SetActive(true);
			svdBg.gameObject.SetActive(false);
		} 

		if (GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2) {
			sniperBg.gameObject.SetActive(false);
			svdBg.gameObject.SetActive(true);
		}


		// When the weapon is owned, the upgrade icon's sprite is set but the icon is only hidden
		// at top level. Below top level it keeps its previous active state.
		if(GameSetting.GetInstance().weaponWithName("Sniper").hasWeapon()){
			sniperSprite.color = Color.white;
			ws1.gameObject.SetActive(true);

			leftWeaponInfoSprite.spriteName = "endlessUpgrade";
			if(GameSetting.GetInstance().weaponWithName("Sniper").isTopLevel){
				leftWeaponInfoSprite.gameObject.SetActive(false);
			}

		}
		else{
			// An unowned weapon is drawn grey at half alpha, and the lock icon is shown in place
			// of the upgrade icon.
			sniperSprite.color = new Color(0.5f,0.5f,0.5f,0.5f);
			ws1.gameObject.SetActive(false);

			leftWeaponInfoSprite.spriteName = "endlessLock";
			leftWeaponInfoSprite.gameObject.SetActive(true);
		}
		
		if(GameSetting.GetInstance().weaponWithName("SVD").hasWeapon()){
			svdSprite.color = Color.white;
			ws2.gameObject.SetActive(true);

			rightWeaponInfoSprite.spriteName = "endlessUpgrade";
			if(GameSetting.GetInstance().weaponWithName("SVD").isTopLevel){
				rightWeaponInfoSprite.gameObject.SetActive(false);
			}
		}
		else{
			svdSprite.color = new Color(0.5f,0.5f,0.5f,0.5f);
			ws2.gameObject.SetActive(false);

			rightWeaponInfoSprite.spriteName = "endlessLock";
			rightWeaponInfoSprite.gameObject.SetActive(true);
		}

		// This overrides the level branch above: even at level 4 or higher, Start stays hidden
		// when neither weapon is owned.
		if(!GameSetting.GetInstance().weaponWithName("Sniper").hasWeapon() && !GameSetting.GetInstance().weaponWithName("SVD").hasWeapon()){
			startBtn.SetActive(false);
		}



		int maxEndlessSniperWave = GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave;
	    maxEndlessSniperWaveLabel.text = maxEndlessSniperWave.ToString();
	    
	    // Gives the next multiple of 5 strictly above the record. For example, a record of 12
	    // gives (2+1)*5 = 15, and a record of 10 gives 15 as well, so the rows show waves 15, 20
	    // and 25.
	    int waveRewardStart = (maxEndlessSniperWave / 5 + 1) * 5;
	    
	    for(int i = 0;i < 3;i++)
	    {
	        // Each row uses the same static formulas that EndlessSniperSFSM applies when a
	        // milestone wave is actually reached.
	        rewards[i].updateData(waveRewardStart + i * 5,EndlessSniperSFSM.fWaveResource(waveRewardStart + i * 5),EndlessSniperSFSM.fWaveExp(waveRewardStart + i * 5));
	    }
		
		ws1.setStar(GameSetting.GetInstance().weaponWithName("Sniper").maxLevel,GameSetting.GetInstance().weaponWithName("Sniper").level);
		ws2.setStar(GameSetting.GetInstance().weaponWithName("SVD").maxLevel,GameSetting.GetInstance().weaponWithName("SVD").level);


		// This must stay after the weapon blocks, because the unowned branch turns the info icons
		// on and this step turns them off again below level 4.
		if(GameSetting.GetInstance().playerConfiguration.GetLevel() < 4){
			rightWeaponInfoSprite.gameObject.SetActive(false);
			leftWeaponInfoSprite.gameObject.SetActive(false);
		}

	}

    /// <summary>
    /// Destroys the whole panel object rather than hiding it.
    /// </summary>
    public void OnClose()
    {
		GameObject.Destroy (this.gameObject);
    }

    /// <summary>
    /// Does nothing below level 4. With no weapon chosen (index 0), it flashes the helper instead
    /// of loading the scene.
    /// </summary>
    public void OnStart()
	{
		if (GameSetting.GetInstance().playerConfiguration.GetLevel() >= 4) {
			if (GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex != 0) {
				LevelController.GetInstance ().loadLevelWithLoadingScen ("endless_sniper");
			} else {
				ShowHelper ();
			}
		}
    }
    
    /// <summary>
    /// The early return stops a second tap from starting another hide timer while the helper is
    /// already visible.
    /// </summary>
    private void ShowHelper()
    {
        if(helper.activeSelf)
        {
            return;
        }
        
        helper.SetActive(true);
        StartCoroutine(hideHelper());
    }
    
    /// <summary>
    /// Hides the helper 3 seconds after ShowHelper made it visible.
    /// </summary>
    private IEnumerator hideHelper()
    {
        yield return new WaitForSeconds(3f);
        helper.SetActive(false);
    }

	/// <summary>
	/// Passes the Sniper weapon object to the weapon manager through
	/// LevelController.transmitObject, then removes this panel; OnRightWeaponInfo does the same for
	/// the SVD.
	/// </summary>
	public	void OnLeftWeaponInfo(){
		LevelController.GetInstance ().transmitObject = GameSetting.GetInstance ().weaponWithName ("Sniper");
		gameEntry.OnWeaponManager ();
		GameObject.Destroy (this.gameObject);
	}

	public	void OnRightWeaponInfo(){
		LevelController.GetInstance ().transmitObject = GameSetting.GetInstance ().weaponWithName ("SVD");
		gameEntry.OnWeaponManager ();
		GameObject.Destroy (this.gameObject);
	}
	
}
