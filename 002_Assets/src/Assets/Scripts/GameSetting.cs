/*
 * Holds the one shared game state: on first access it loads the player configuration and item pack
 * as JSON from PlayerPrefs, falling back to the bundled Resources text assets. It then rolls back
 * unfinished tutorial progress, builds the weapon list from WeaponTableData rows, reads tips and
 * migrates saves with older version codes. Afterwards it serves purchases, equips, rewards,
 * mission completion and daily timers. Most methods that change state end by calling save(), which
 * writes both userPack and playerConfiguration back to PlayerPrefs. refreshGameSetting reruns the
 * whole load and replaces the shared instance.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances come only from GetInstance or refreshGameSetting, because the constructor is private
/// and does all the loading work.
/// </summary>
public class GameSetting
{  
    /// <summary>
    /// The chosen value is only stored in bankSource; this class does not branch on it.
    /// </summary>
    public enum BANK_SOURCE
    {
        TOPBAR, MAP,BOTTOMPANEL,LUCKOFMONEY
    }

    /// <summary>
    /// checkSpecialOffTime starts or renews an offer only when completeMissionsCount is at least
    /// this value, so a player with 9 completed missions never gets one.
    /// </summary>
    public const int specialOffShowedAfterMissionCount = 10;
    /// <summary>
    /// PlayerPrefs key under which save() stores playerConfiguration as JSON, and from which the
    /// constructor reads it back.
    /// </summary>
    const string PlayerConfigurationKey = "PlayerConfigurationKey";
    /// <summary>
    /// PlayerPrefs key under which save() stores userPack as JSON; reset, reset15 and reset28 also
    /// write to it directly.
    /// </summary>
    const string UserPackKey = "UserPackKey";
    public bool isChris;
	public BANK_SOURCE bankSource;
	public long specialOffDuration;
    /// <summary>
    /// Backing field for GetInstance; refreshGameSetting overwrites it with a freshly loaded
    /// instance.
    /// </summary>
    static GameSetting mGameSetting;
	
    //是否安装自由模式
    public bool isInstallFreedom;

    public WeaponConfiguration weaponConfiguration;
    public PlayerConfiguration playerConfiguration;
    public UserPack userPack;
    public StaticMissionContent staticMissionContent;

    public UserWeapon[] weapons;
    public WordManager wordManager;

    public DailyTaskController dailyTaskController;


	/// <summary>
	/// The mainWeapon and secondWeapon setters keep this and _secondWeapon pointing at different
	/// weapons and mirror both ids into the left and right weapon slots.
	/// </summary>
	UserWeapon _mainWeapon;

    UserWeapon _secondWeapon;

    public string[] tips;


    public bool notShowAdThisSession;

    /// <summary>
    /// Starts at 0 on every construction, including refreshGameSetting, and completeMission adds
    /// one per call.
    /// </summary>
    public int completeMissionThisSession;


    public int lastVungleEndMissionCountThisSession;
    
    public bool notShowFirstPurchaseBonusThisSession;

    public bool hasShowedRateThisSession;


    public int failTimes;

    /// <summary>
    /// Local-time tick count from the first launch, kept in PlayerPrefs as a decimal string under
    /// "firstOpenDate".
    /// </summary>
    public long firstOpenDate;

    /// <summary>
    /// Set to true by checkSpecialOffTime when a new offer window starts; this class never sets it
    /// back to false.
    /// </summary>
    public bool needPopupSpecialOff;

    /// <summary>
    /// Created on first read of levelupAwardConfiguration rather than in the constructor.
    /// </summary>
    LevelupAwardConfiguration _levelupAwardConfiguration;

    public int vungleShowedState;
    /// <summary>
    /// The order of steps matters: playerConfiguration must exist before the tutorial rollback,
    /// staticMissionContent before missionPrecess is sized, weapons before the slot assignments,
    /// and dailyTaskController before checkTime.
    /// </summary>
    private GameSetting()
    {
        
        // PlayerPrefs.GetString returns an empty string for a missing key, so the length test
        // catches a first launch; a stored value that long.Parse rejects is also replaced by the
        // current time.
        string firstOpenDateString = PlayerPrefs.GetString("firstOpenDate");
        bool needSetfirstDate = true;
        if (firstOpenDateString!=null && firstOpenDateString.Length>0)
        {
            needSetfirstDate = false;
            try
            {
                firstOpenDate = long.Parse(firstOpenDateString);
            }
            catch (Exception e)
            {
                needSetfirstDate = true;
            }
                
        }
        if (needSetfirstDate)
        {
            // Ticks count 100-nanosecond intervals from the start of year 1, which is the unit the
            // day checks further down divide by.
            firstOpenDate = System.DateTime.Now.ToLocalTime().Ticks;
            PlayerPrefs.SetString("firstOpenDate", firstOpenDate.ToString());
            
        }
        Debug.Log("firstOpenDate:" + firstOpenDate);

        ThirdPartUtil.CountlyEvent("GAME_LANCH");
        isInstallFreedom = false;
        hasShowedRateThisSession = false;
        vungleShowedState = 0;
        completeMissionThisSession = 0;
        notShowAdThisSession = true;

        notShowFirstPurchaseBonusThisSession = true;

        string userPackString;
        //读档
        if (PlayerPrefs.HasKey(UserPackKey))
        {
            userPackString = PlayerPrefs.GetString(UserPackKey);
            Debug.Log("Read UserPackString from PlayerPrefs:" + userPackString);
        }
        else
        {
            TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
            if (userPackFile == null)
            {
                Debug.LogError("pack not exists");
            }
            userPackString = userPackFile.text;
            Debug.Log("Read userPackString from file:" + userPackString);
        }

        try
        {
            JsonReader reader = new JsonReader(userPackString);
            // With SkipNonMembers, LitJson ignores JSON properties that have no matching member
            // instead of throwing, so stored JSON with extra fields still loads.
            reader.SkipNonMembers = true;
            userPack = JsonMapper.ToObject<UserPack>(reader);
        }
        catch (Exception s)
        {
            Debug.LogError("Pack error:" + s);
            // If the stored pack cannot be parsed, the bundled pack is parsed instead, without
            // SkipNonMembers, and the bad stored string stays in PlayerPrefs until the next
            // save().
            userPack = JsonMapper.ToObject<UserPack>((Resources.Load("pack", typeof(TextAsset)) as TextAsset).text);
        }

        Debug.Log("userPack:" + userPack.pack.Length);
        string userPlayerConfigurationString;

        //读档
        if (PlayerPrefs.HasKey(PlayerConfigurationKey))
        {
            userPlayerConfigurationString = PlayerPrefs.GetString(PlayerConfigurationKey);
            Debug.Log("Read PlayerConfigurationKey from PlayerPrefs:" + userPlayerConfigurationString);
        }
        else
        {
            //else read from local file and initial the PlayerConfigurationKey
            TextAsset userPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
            if (userPlayerConfigurationFile == null)
            {
                Debug.LogError("player configuration not exists");
            }
            userPlayerConfigurationString = userPlayerConfigurationFile.text;
            Debug.Log("Read playerConfigurationString from file:" + userPlayerConfigurationString);
            // The bundled player file is copied into PlayerPrefs right away, so the key exists
            // from the first launch.
            PlayerPrefs.SetString(PlayerConfigurationKey, userPlayerConfigurationString);
        }

        try
        {
            //parse playerConfiguration
            JsonReader reader = new JsonReader(userPlayerConfigurationString);
            reader.SkipNonMembers = true;
            playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(reader);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            TextAsset userPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
            if (userPlayerConfigurationFile == null)
            {
                Debug.LogError("player configuration not exists");
            }
            userPlayerConfigurationString = userPlayerConfigurationFile.text;
            PlayerPrefs.SetString(PlayerConfigurationKey, userPlayerConfigurationString);
            JsonReader reader = new JsonReader(userPlayerConfigurationString);
            reader.SkipNonMembers = true;
            playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(reader);
            //initial New User
            TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
            if (userPackFile == null)
            {
                Debug.LogError("pack not exists");
            }
            userPackString = userPackFile.text;
            JsonReader packReader = new JsonReader(userPackString);
            packReader.SkipNonMembers = true;
            userPack = JsonMapper.ToObject<UserPack>(packReader);

        }

        // Tutorial states fall back to checkpoints. 0–14 gives a full reset, 16–27 falls back to
        // 15 and 29–47 falls back to 28. For example, 20 becomes 15 through reset15. The values 15
        // and 28 themselves, negative values and 48 or more are left alone. The 1 set here is
        // replaced, because reset() loads the bundled configuration.
        if (playerConfiguration.tutorialsState >= 0 && playerConfiguration.tutorialsState < 15)
        {
            playerConfiguration.tutorialsState = 1;
            // reset() runs PlayerPrefs.DeleteAll, so it also drops the firstOpenDate stored a few
            // lines above; the field keeps its value, but the next launch records a new date.
            reset();
        }
        if (playerConfiguration.tutorialsState > 15 && playerConfiguration.tutorialsState < 28)
        {
            playerConfiguration.tutorialsState = 15;
            reset15();
        }
        if (playerConfiguration.tutorialsState > 28 && playerConfiguration.tutorialsState < 48)
        {
            playerConfiguration.tutorialsState = 28;
            reset28();
        }
        //process mission
        staticMissionContent = new StaticMissionContent(this);
        // A configuration without mission progress gets one flag per mission, all false;
        // completeMission relies on this array having the missions' length.
        if (playerConfiguration.missionPrecess == null)
        {
            playerConfiguration.missionPrecess = new bool[staticMissionContent.missions.Length];
        }

        //Initial weaponConfiguration
        WeaponTableData weaponTableData = new WeaponTableData();

        TextAsset weaponConfigurationFile = Resources.Load("weapon", typeof(TextAsset)) as TextAsset;
        if (weaponConfigurationFile == null)
        {
            Debug.LogError("player configuration not exists");
        }
        Debug.Log("weapon:" + weaponConfigurationFile.text);
        JsonReader weaponReader = new JsonReader(weaponConfigurationFile.text);
        weaponReader.SkipNonMembers = true;
        weaponConfiguration = JsonMapper.ToObject<WeaponConfiguration>(weaponReader);

        List<string> weaponIds = new List<string>();
        // The first pass collects distinct weapon ids in the order they first appear, so weapons
        // keeps the table's order.
        for (int i = 0; i < weaponTableData.rows.Length; i++)
        {
            WeaponTableData.WeaponTableDataRow row = weaponTableData.rows[i];
            if (!weaponIds.Contains(row.id))
            {
                weaponIds.Add(row.id);
            }
        }


        weapons = new UserWeapon[weaponIds.Count];
        for (int i = 0; i < weaponIds.Count; i++)
        {
            string weaponId = weaponIds[i];
            WeaponConfiguration.Weapon newWeaponConfigurationWeapon = new WeaponConfiguration.Weapon();
            // The second pass gathers every row of one id. Shared fields come from the first row,
            // and each row's stats go into property at row.level. For example, three rows at
            // levels 0, 1 and 2 fill property[0..2]. Levels must therefore be distinct values from
            // 0 to count−1, or the index throws or leaves gaps.
            List<WeaponTableData.WeaponTableDataRow> weaponTableDatas = new List<WeaponTableData.WeaponTableDataRow>();
            for (int j = 0; j < weaponTableData.rows.Length; j++)
            {
                if (weaponTableData.rows[j].id == weaponId)
                {
                    weaponTableDatas.Add(weaponTableData.rows[j]);
                }
            }

            newWeaponConfigurationWeapon.id = weaponTableDatas[0].id;
            newWeaponConfigurationWeapon.name = weaponTableDatas[0].name;
            newWeaponConfigurationWeapon.showName = weaponTableDatas[0].showName;
            newWeaponConfigurationWeapon.description = weaponTableDatas[0].description;
            newWeaponConfigurationWeapon.pricePerClip = weaponTableDatas[0].pricePerClip;
            newWeaponConfigurationWeapon.buyClipCount = weaponTableDatas[0].buyClipCount;
            newWeaponConfigurationWeapon.feature = weaponTableDatas[0].feature;
            newWeaponConfigurationWeapon.property = new WeaponConfiguration.WeaponProperty[weaponTableDatas.Count];

            for (int j = 0; j < weaponTableDatas.Count; j++)
            {
                WeaponTableData.WeaponTableDataRow row = weaponTableDatas[j];
                WeaponConfiguration.WeaponProperty property = new WeaponConfiguration.WeaponProperty();
                property.acc = row.acc;
                property.ammo = row.ammo;
                property.cash = row.cash;
                property.damage = row.damage;
                property.fireRate = row.fireRate;
                property.gold = row.gold;
                property.reloadRate = row.reloadRate;
                property.unlockCash = row.unlockCash;
                property.unlockGold = row.unlockGold;
                property.unlockLevel = row.unlockLevel;

                property.Rdamage = row.Rdamage;
                property.RfireRate = row.RfireRate;
                property.RreloadRate = row.RreloadRate;
                property.Rammo = row.Rammo;
                property.Racc = row.Racc;

                newWeaponConfigurationWeapon.property[row.level] = property;
            }
            weapons[i] = new UserWeapon(newWeaponConfigurationWeapon, this);

        }

        //init main weapon
        string mainWeaponId = playerConfiguration.leftWeapon.itemId;
        string secondWeaponId = playerConfiguration.rightWeapon.itemId;

        foreach (UserWeapon weapon in weapons)
        {
            if (weapon.id == mainWeaponId)
            {
                mainWeapon = weapon;
            }
            if (weapon.id == secondWeaponId)
            {
                secondWeapon = weapon;
            }
        }

        // read Tips
        TextAsset tipsText = Resources.Load("tips", typeof(TextAsset)) as TextAsset;
        if (tipsText == null)
        {
            Debug.LogError("tips configuration not exists");
        }

        // Splitting on '\n' leaves an empty last element when the asset ends with a newline; only
        // that one trailing element is dropped. For example, "a\nb\n" gives ["a","b",""] and two
        // tips.
        string[] tipsStringArray = tipsText.text.Split('\n');

        if (tipsStringArray[tipsStringArray.Length - 1].Length <= 0)
        {
            tips = new string[tipsStringArray.Length - 1];
        }
        else
        {
            tips = new string[tipsStringArray.Length];
        }

        for (int i = 0; i < tips.Length; i++)
        {
            tips[i] = tipsStringArray[i];
        }
        Debug.Log("tips:" + tips.Length);

        wordManager = new WordManager();

        dailyTaskController = new DailyTaskController(this);
        // The eight fail-recommendation entries are filled by position with fixed items. This
        // needs bulletProofs and gloves to have at least three entries, since index 2 of each is
        // used; any other count only logs an error and leaves the entries unset.
        if (weaponConfiguration.failRecommendItems.Length == 8)
        {
            weaponConfiguration.failRecommendItems[0].item = weaponConfiguration.headLargen;
            weaponConfiguration.failRecommendItems[1].item = weaponConfiguration.timeFreeze;
            weaponConfiguration.failRecommendItems[2].item = weaponConfiguration.zombieAttractTarget;
            weaponConfiguration.failRecommendItems[3].item = weaponConfiguration.burnGrenade;
            weaponConfiguration.failRecommendItems[4].item = weaponConfiguration.goldenClip;
            weaponConfiguration.failRecommendItems[5].item = weaponConfiguration.goldenBullet;
            weaponConfiguration.failRecommendItems[6].item = weaponConfiguration.bulletProofs[2];
            weaponConfiguration.failRecommendItems[7].item = weaponConfiguration.gloves[2];
        }
        else
        {
            Debug.LogError("FailRecommendItem num not 8:" + weaponConfiguration.failRecommendItems.Length);
        }

        // Runs the spinner, special-offer and daily-task day checks on every load; it must follow
        // the dailyTaskController creation above.
        checkTime();

        // Migration for saves below version 5 with at least two completed missions. Flags 0 and 1
        // keep their place, later flags move up by five, and flags 2–6 are marked done. For
        // example, old [T,T,T,F] becomes new[0..6]=T, new[7]=T, new[8]=F. Old flags that would
        // land past the new array's end are dropped.
        if (playerConfiguration.versionCode < 5 && playerConfiguration.completeMissionsCount >= 2)
        {
            bool[] newMissionProcess = new bool[staticMissionContent.missions.Length];
            for (int i = 0; i < playerConfiguration.missionPrecess.Length; i++)
            {
                if (i < 2)
                {
                    newMissionProcess[i] = playerConfiguration.missionPrecess[i];
                }
                else
                {
                    if (i + 5 < newMissionProcess.Length)
                    {
                        newMissionProcess[i + 5] = playerConfiguration.missionPrecess[i];
                    }
                }
            }
            for (int i = 2; i < 7; i++)
            {
                newMissionProcess[i] = true;
            }
            playerConfiguration.missionPrecess = newMissionProcess;
        }

        // Each versionCode check below clears a stored list so that it is rebuilt later; a save
        // below 14 therefore loses its missionInfoList once.
        if (playerConfiguration.versionCode < 6)
        {
            Debug.Log("playerConfiguration.versionCode<6");
            playerConfiguration.spinnerItemList = null;
        }
        if (playerConfiguration.versionCode < 8)
        {
            Debug.Log("playerConfiguration.versionCode<8");
            playerConfiguration.missionInfoList = null;
        }
        if (playerConfiguration.versionCode < 9)
        {
            Debug.Log("playerConfiguration.versionCode<9");
            playerConfiguration.missionInfoList = null;
        }
        if (playerConfiguration.versionCode < 14)
        {
            Debug.Log("playerConfiguration.versionCode<14");
            playerConfiguration.missionInfoList = null;
        }
        // Stamping the bundled versionCode makes the migrations above run once per upgrade. The
        // new code reaches PlayerPrefs only with the next save().
        setNewVersion();
    }

	/// <summary>
	/// Setter rules: assigning the current second weapon swaps the two slots, assigning any other
	/// weapon replaces the main one, and assigning the current main weapon changes nothing. For
	/// example, with main A and second B, setting B gives main B and second A. Both ids are then
	/// copied into the left and right slot configuration and saved.
	/// </summary>
	public UserWeapon mainWeapon
	{
        get
        {
            return _mainWeapon;
        }
		set
		{
            if (value != _mainWeapon && value != _secondWeapon)
            {
                _mainWeapon = value;
            }
            if (value == _secondWeapon)
            {
                _secondWeapon = _mainWeapon;
                _mainWeapon = value;
            }

            if (_mainWeapon != null)
            {
                playerConfiguration.leftWeapon.itemId = _mainWeapon.id;
            }
            if (_secondWeapon != null)
            {
                playerConfiguration.rightWeapon.itemId = _secondWeapon.id;
            }
			save();

		}
	}

    public UserWeapon secondWeapon
    {
        get
        {
            return _secondWeapon;
        }
        // This mirrors the mainWeapon setter: assigning the current main weapon swaps the slots,
        // and anything else replaces only the second weapon, followed by the same id copy and
        // save.
        set
        {
            if (value != _mainWeapon && value != _secondWeapon)
            {
                _secondWeapon = value;
            }

            if (value == _mainWeapon)
			{
                _mainWeapon = _secondWeapon;
                _secondWeapon = value;
			}

            if (_mainWeapon != null)
            {
                playerConfiguration.leftWeapon.itemId = _mainWeapon.id;
            }
            if (_secondWeapon != null)
            {
                playerConfiguration.rightWeapon.itemId = _secondWeapon.id;
            }

			save();
        }
    }

    //是否打开音乐提示
    public bool isNotification
    {
        // This flag lives directly in PlayerPrefs, not in playerConfiguration. GetInt returns 0
        // for a missing key, so it reads false until it is set, and reset() clears it. The setter
        // does not call PlayerPrefs.Save.
        get { return PlayerPrefs.GetInt("isNotification") == 1; }
        set { PlayerPrefs.SetInt("isNotification", value ? 1 : 0); }
    }

    public LevelupAwardConfiguration levelupAwardConfiguration
    {
        get
        {
            if (_levelupAwardConfiguration == null)
            {
                _levelupAwardConfiguration = new LevelupAwardConfiguration();
            }
            return _levelupAwardConfiguration;
        }
    }

    /// <summary>
    /// The whole bundled player file is parsed again only to copy its versionCode onto the live
    /// configuration.
    /// </summary>
    void setNewVersion()
    {
        TextAsset newPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (newPlayerConfigurationFile == null)
        {
            Debug.LogError("player configuration not exists");
        }
        JsonReader reader = new JsonReader(newPlayerConfigurationFile.text);
        reader.SkipNonMembers = true;
        PlayerConfiguration newPlayerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(reader);
        playerConfiguration.versionCode = newPlayerConfiguration.versionCode;
    }
    public static GameSetting GetInstance()
    {
        // Lazy creation means the first caller pays for all the loading in the constructor.
        if (mGameSetting == null)
        {
            mGameSetting = new GameSetting();
        }

        return mGameSetting;
    }

    //保存玩家配置文件
    public void save()
    {
        if (userPack != null)
        {
            //保存存档记录
            string userPackString = LitJson.JsonMapper.ToJson(userPack);
            PlayerPrefs.SetString(UserPackKey, userPackString);
            Debug.Log("userPackString:" + userPackString);
            
        }

        if (playerConfiguration != null)
        {
            //保存存档记录
            string userPlayerConfigurationString = LitJson.JsonMapper.ToJson(playerConfiguration);
            PlayerPrefs.SetString(PlayerConfigurationKey, userPlayerConfigurationString);
            Debug.Log("playerConfigurationString:" + userPlayerConfigurationString);
            Debug.Log("SAVE IN KEY:" + PlayerPrefs.GetString(PlayerConfigurationKey));
        }

        PlayerPrefs.Save();

    }

    //开发期间，使用此方法重置游戏进度
    public void reset()
    {
        // Wipes every PlayerPrefs key, including firstOpenDate, cutoff and isNotification, then
        // stores and parses the bundled player and pack files. Weapons, missions and other derived
        // objects are not rebuilt here.
        Debug.LogError("RESET");
        //清空玩家配置文件
        PlayerPrefs.DeleteAll();

        string userPlayerConfigurationString;
        TextAsset userPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (userPlayerConfigurationFile == null)
        {
            Debug.LogError("weapon configuration not exists");
        }
        userPlayerConfigurationString = userPlayerConfigurationFile.text;
        PlayerPrefs.SetString(PlayerConfigurationKey, userPlayerConfigurationString);
        //解析配置文件
        JsonReader playerReader = new JsonReader(userPlayerConfigurationString);
        playerReader.SkipNonMembers = true;
        playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerReader);

        string userPackString;
        TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
        {
            Debug.LogError("pack not exists");
        }
        userPackString = userPackFile.text;

        //Add to player pref
        PlayerPrefs.SetString(UserPackKey, userPackString);
        //解析配置文件
        JsonReader packReader = new JsonReader(userPackString);
        packReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(packReader);
    }

    public void reset15()
    {
        // This rewinds the current configuration to the state-15 checkpoint instead of reloading
        // it: weapon "20001" goes in the left slot, the grenade and first item slot are emptied,
        // cash is set to 400, gold to 80, and the first two missions are marked not done. The
        // saved configuration must already have missionPrecess with at least two entries and a
        // non-empty itemSlots array.
        string userPackString;
        string mainWeaponId = "20001";
        playerConfiguration.leftWeapon.itemId = mainWeaponId;
        playerConfiguration.grenade.itemId = string.Empty;
        playerConfiguration.itemSlots[0].itemId = string.Empty;
        playerConfiguration.cash = 400;
        playerConfiguration.gold = 80;
        playerConfiguration.tutorialsState = 15;
        playerConfiguration.missionPrecess[0] = false;
        playerConfiguration.missionPrecess[1] = false;

        TextAsset userPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (userPlayerConfigurationFile == null)
        {
            Debug.LogError("weapon configuration not exists");
        }
        JsonReader playerReader = new JsonReader(userPlayerConfigurationFile.text);
        playerReader.SkipNonMembers = true;
        PlayerConfiguration newPlayerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerReader);
        // versionCode is taken from the bundled file so the version migrations in the constructor
        // do not run again on this rewound configuration.
        playerConfiguration.versionCode = newPlayerConfiguration.versionCode;

        //initial New User
        TextAsset userPackFile = Resources.Load("pack15", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
        {
            Debug.LogError("pack not exists");
        }
        userPackString = userPackFile.text;
        PlayerPrefs.SetString(UserPackKey, userPackString);
        JsonReader packReader = new JsonReader(userPackString);
        packReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(packReader);
    }

    public void reset28()
    {
        // This works like reset15 for the state-28 checkpoint: cash is set to 3464, the first
        // mission is marked done and the second not done, and the pack comes from the "pack28"
        // asset.
        string userPackString;
        string mainWeaponId = "20001";
        playerConfiguration.leftWeapon.itemId = mainWeaponId;
        playerConfiguration.grenade.itemId = string.Empty;
        playerConfiguration.itemSlots[0].itemId = string.Empty;
        playerConfiguration.cash = 3464;
        playerConfiguration.gold = 80;
        playerConfiguration.tutorialsState = 28;
        playerConfiguration.missionPrecess[0] = true;
        playerConfiguration.missionPrecess[1] = false;

        TextAsset userPlayerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (userPlayerConfigurationFile == null)
        {
            Debug.LogError("weapon configuration not exists");
        }
        JsonReader playerReader = new JsonReader(userPlayerConfigurationFile.text);
        playerReader.SkipNonMembers = true;
        PlayerConfiguration newPlayerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerReader);
        playerConfiguration.versionCode = newPlayerConfiguration.versionCode;

        //initial New User
        TextAsset userPackFile = Resources.Load("pack28", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
        {
            Debug.LogError("pack not exists");
        }
        userPackString = userPackFile.text;
        PlayerPrefs.SetString(UserPackKey, userPackString);
        JsonReader packReader = new JsonReader(userPackString);
        packReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(packReader);
    }

    //强制的刷新GameSettings，在返回主菜单的时候须加此方法
    public void refreshGameSetting()
    {
        // Runs the full constructor again, which reloads from PlayerPrefs and sends the launch
        // event once more. References taken earlier from GetInstance still point at the old
        // object.
        mGameSetting = new GameSetting();
    }

    //获取一个Pack中的某个物品的所有数据，本Pack来自玩家配置文件
    public UserPack.PackItem GetPackItem(string id)
    {
        // Returns the first entry with a matching id, or null. The entry is the pack's own object,
        // so changing its num changes the pack; buyItems and rewardItems depend on this.
        foreach (UserPack.PackItem item in userPack.pack)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    //添加一个Pack中物品
    public void addPackItem(UserPack.PackItem item)
    {
        // The pack array is copied into an ArrayList, extended, and converted back to a typed
        // array. No check is made for an existing id, so a second entry with the same id is hidden
        // from GetPackItem and getPackItemNum, which stop at the first match.
        ArrayList packArray = new ArrayList(userPack.pack);
        packArray.Add(item);
        userPack.pack = (UserPack.PackItem[])packArray.ToArray(typeof(UserPack.PackItem));
        Debug.Log("addPackItem:" + userPack.pack.Length + " item:" + item.id);
        save();
    }

    //获取一个Pack中的某个物品的数量，本Pack来自玩家配置文件
    public int getPackItemNum(string id)
    {
        // Returns 0 for ids not in the pack, so checkNewWeapon treats a missing weapon as not
        // owned.
        foreach (UserPack.PackItem item in userPack.pack)
        {
            if (item.id == id)
            {
                return item.num;
            }
        }
        return 0;
    }

    //根据武器的名字获取武器数据
    public UserWeapon weaponWithName(string name)
    {
        // Linear search by name; returns the first match, or null.
        foreach (UserWeapon weapon in weapons)
        {
            if (weapon.name == name)
            {
                return weapon;
            }
        }
        return null;
    }

    //根据武器的Id获取武器数据
    public UserWeapon weaponWithId(string id)
    {
        // Linear search by id; returns the first match, or null.
        foreach (UserWeapon weapon in weapons)
        {
            if (weapon.id == id)
            {
                return weapon;
            }
        }
        return null;
    }

    public bool buyCharacter(WeaponConfiguration.ShopItem item)
    {
        // Relies on Resource's comparison and subtraction operators. When the player cannot afford
        // the item, nothing changes and false is returned. On success a new entry with count 1 is
        // always appended, and addPackItem saves it.
        if (playerConfiguration.resource >= item.resource)
        {
            playerConfiguration.resource = playerConfiguration.resource - item.resource;
            addPackItem(new UserPack.PackItem(item.id, 1, 0));
            ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, GetInstance().playerConfiguration.completeMissionsCount.ToString());
            return true;
        }
        return false;
    }
    //装备皮肤
    public void equipCharacter(WeaponConfiguration.ShopItem item)
    {
        // Each type test is checked on its own, and the matching slot is overwritten even if it is
        // already filled. Items of other types only trigger the save.
        if (item is WeaponConfiguration.BulletProof)
        {
            playerConfiguration.bulletProof.itemId = item.id;
        }
        if (item is WeaponConfiguration.Glove)
        {
            playerConfiguration.glove.itemId = item.id;
        }
        if (item is WeaponConfiguration.GoldenClip)
        { 
             playerConfiguration.goldenClip.itemId = item.id;
        }

        if (item is WeaponConfiguration.GoldenBullet)
        {
            playerConfiguration.goldenBullet.itemId = item.id;
        }

        save();
    }

    public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
    {
        // Unlike equipCharacter, a slot is filled only when its item id is null or empty, so an
        // item the player already has equipped is never replaced.
        if (item is WeaponConfiguration.BulletProof)
        {
            if (playerConfiguration.bulletProof.itemId == null || playerConfiguration.bulletProof.itemId.Length <= 0) 
            {
                playerConfiguration.bulletProof.itemId = item.id; 
            }
        }
        if (item is WeaponConfiguration.Glove)
        {
            if (playerConfiguration.glove.itemId == null || playerConfiguration.glove.itemId.Length <= 0) 
            {
                playerConfiguration.glove.itemId = item.id; 
            }
        }
        if (item is WeaponConfiguration.GoldenClip)
        { 
            if (playerConfiguration.goldenClip.itemId == null || playerConfiguration.goldenClip.itemId.Length <= 0) 
            {
                playerConfiguration.goldenClip.itemId = item.id; 
            }
        }

        if (item is WeaponConfiguration.GoldenBullet)
        {
            if (playerConfiguration.goldenBullet.itemId == null || playerConfiguration.goldenBullet.itemId.Length <= 0) 
            {
                playerConfiguration.goldenBullet.itemId = item.id; 
            }
        }

        save();
    }
    
    public bool buyItems(WeaponConfiguration.ShopItem item,int num)
    {
        // The cost is the unit price times num. For example, a price of 50 and num 3 deducts 150.
        // A missing pack entry is first added with count 0, which saves once, then count is raised
        // by num and saved again.
        if (playerConfiguration.resource >= item.resource * num)
        {
            playerConfiguration.resource = playerConfiguration.resource - item.resource * num;
            UserPack.PackItem packItem = GetPackItem(item.id);
            //如果玩家不存在此ID，则添加一个
            if (packItem == null)
            {
                packItem = new UserPack.PackItem();
                packItem.id = item.id;
                packItem.num = 0;
                packItem.level = 0;
                addPackItem(packItem);
            }
            packItem.num += num;
            ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, GetInstance().playerConfiguration.completeMissionsCount.ToString());
            save();
            return true;
        }
        return false;
    }


    public void rewardItems(WeaponConfiguration.ShopItem item, int num)
    {
        // Works like buyItems but with no cost check or deduction, for items that are given away.
        UserPack.PackItem packItem = GetPackItem(item.id);
        //如果玩家不存在此ID，则添加一个
        if (packItem == null)
        {
            packItem = new UserPack.PackItem();
            packItem.id = item.id;
            packItem.num = 0;
            packItem.level = 0;
            addPackItem(packItem);
        }
        packItem.num += num;
        save();
    }

    public bool unlockSlot(PlayerConfiguration.EquipSlot slot)
    {
        // unlockState 1 marks the slot unlocked. The comparison with rightWeapon is by reference,
        // so only that exact slot object turns on the switch-button helper.
        if (playerConfiguration.resource >= slot.resource)
        {
            playerConfiguration.resource = playerConfiguration.resource - slot.resource;
            slot.unlockState = 1;
            if (slot == playerConfiguration.rightWeapon)
            {
                playerConfiguration.shouldShowSwitchBtnHelper = true;
            }
            save();
            ThirdPartUtil.CountlyEvent("UNLOCK_SLOT");
            return true;
        }
        return false;
    }

    //装备道具
    public void equipItem(WeaponConfiguration.ShopItem item,int index)
    {
        // An index past the end returns without change, and equipping the item that is already in
        // the slot is also a no-op.
        if (index >= playerConfiguration.itemSlots.Length)
        {
            return;
        }

        string lastItemId = playerConfiguration.itemSlots[index].itemId;

        //判断是否是装备和本来就是的是一样的
        if (lastItemId == item.id)
        {
            return;
        }
        
        // Any other slot holding the new item is emptied first, so an item sits in at most one
        // slot. An empty id skips this step, which turns the call into an unequip.
        if (item.id.Length > 0)
        {
            //换位置，物品在其他地方就消失
            for (int i = 0; i < playerConfiguration.itemSlots.Length; i++)
            {
                if (playerConfiguration.itemSlots[i].itemId == item.id)
                {
                    playerConfiguration.itemSlots[i].itemId = string.Empty;
                }
            }
        }
        playerConfiguration.itemSlots[index].itemId = item.id;
        // After the new id is placed, any slot still holding the replaced id is emptied. For
        // example, with slots [A,B,""], equipping B at 0 gives [B,"",""].
        if (lastItemId != null)
        {
            if (lastItemId.Length > 0) 
	        {
                for (int i = 0; i < playerConfiguration.itemSlots.Length; i++)
                {
                    if (playerConfiguration.itemSlots[i].itemId == lastItemId)
                    {
                        playerConfiguration.itemSlots[i].itemId = string.Empty;
                    }
                } 
	        }
        }
        
        save();
    }

    //装备手雷,考虑到以后可能会有换手雷的情况
    public void equipGrenade(WeaponConfiguration.ShopItem item)
    {
        // Unlike the other equip methods this does not call save(); the change is stored only by a
        // later save.
        playerConfiguration.grenade.itemId = item.id;
    }

    public WeaponConfiguration.BulletProof bulletProofWithId(string id)
    {
        // Linear search by id; returns the first match, or null.
        foreach (WeaponConfiguration.BulletProof bulletProof in weaponConfiguration.bulletProofs)
        {
            if (bulletProof.id == id)
            {
                return bulletProof;
            }
        }
        return null;
    }

    public WeaponConfiguration.Glove gloveWithId(string id)
    {
        // Linear search by id; returns the first match, or null.
        foreach (WeaponConfiguration.Glove glove in weaponConfiguration.gloves)
        {
            if (glove.id == id)
            {
                return glove;
            }
        }
        return null;
    }

    public WeaponConfiguration.ShopItem GetItemWithId(string id)
    {
        // Only the seven consumables checked below can be found this way; any other id, such as a
        // glove or a weapon, returns null.
        if (id == weaponConfiguration.normalGrenade.id)
        {
            return weaponConfiguration.normalGrenade;
        }
        if (id == weaponConfiguration.highGrenade.id)
        {
            return weaponConfiguration.highGrenade;
        }
        if (id == weaponConfiguration.burnGrenade.id)
        {
            return weaponConfiguration.burnGrenade;
        }
        if (id == weaponConfiguration.healthRecover.id)
        {
            return weaponConfiguration.healthRecover;
        }
        if (id == weaponConfiguration.headLargen.id)
        {
            return weaponConfiguration.headLargen;
        }
        if (id == weaponConfiguration.timeFreeze.id)
        {
            return weaponConfiguration.timeFreeze;
        }
        if (id == weaponConfiguration.zombieAttractTarget.id)
        {
            return weaponConfiguration.zombieAttractTarget;
        }
        return null;
    }

    public void completeMission(StaticMissionContent.Mission mission)
    {
        // The mission is matched by reference to find its index. The first completion sets its
        // flag, and each repeat adds one to additionCompleteMissionCount. In both cases the
        // missionInfoList entries whose index equals that mission's index are removed.
        for (int i = 0; i < staticMissionContent.missions.Length; i++)
        {
            if(staticMissionContent.missions[i]==mission)
            {
                if (playerConfiguration.missionPrecess == null) 
                {
                    playerConfiguration.missionPrecess = new bool[staticMissionContent.missions.Length];
                }
                if (!playerConfiguration.missionPrecess[i])
                {
                    playerConfiguration.missionPrecess[i] = true;
                }
                else
                {
                    playerConfiguration.additionCompleteMissionCount++;
                }

                if (GetInstance().playerConfiguration.missionInfoList == null)
                {
                    GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
                }
                var remainingMissionInfos = new List<PlayerConfiguration.MissionInfo>(GetInstance().playerConfiguration.missionInfoList);
                for (int j = 0; j < GetInstance().playerConfiguration.missionInfoList.Length; j++)
                {
                    var missionInfo = GetInstance().playerConfiguration.missionInfoList[j];
                    if (missionInfo.index == i)
                    {
                        remainingMissionInfos.Remove(missionInfo);
                    }
                }
                GetInstance().playerConfiguration.missionInfoList = remainingMissionInfos.ToArray();
            }
        }
        // The session count, daily-task record and save happen on every call, even when the
        // mission is not in the list.
        completeMissionThisSession++;
        GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPLETEMISSION);
		save();
    }

    //check new weapon only after this sesson
    public bool hasNewWeapon()
    {
        // True when at least one weapon id is waiting in newWeapons, whether it was added this
        // session or loaded from the save.
        if (playerConfiguration.newWeapons == null || playerConfiguration.newWeapons.Length<=0)
        {
            return false;
        }
        return true;
    }

    public bool isNewWeapon(UserWeapon weapon)
    {
        if (playerConfiguration.newWeapons == null)
        {
            return false;
        }
        for (int i = 0; i < playerConfiguration.newWeapons.Length; i++)
        {
            if (weapon.id == playerConfiguration.newWeapons[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects weapons whose unlockLevel lies in (oldLevel, newLevel] that are not yet flagged as
    /// new and not in the pack. For example, from 3 to 5 it picks levels 4 and 5 but not 3. Their
    /// ids are appended to newWeapons and saved, and the first such weapon in array order is
    /// returned.
    /// </summary>
    public UserWeapon checkNewWeapon(int oldLevel,int newLevel)
    {
        if (newLevel <= oldLevel)
        {
            return null;
        }
        List<UserWeapon> newWeaponsArray = new List<UserWeapon>();
        foreach (UserWeapon weapon in weapons)
        {
            if (weapon.unlockLevel > oldLevel && weapon.unlockLevel <= newLevel && !isNewWeapon(weapon)
                && GetInstance().getPackItemNum(weapon.id)<=0)
            {
                newWeaponsArray.Add(weapon);
            }
        }

        if (newWeaponsArray.Count > 0)
        {
            int lastNewWeaponNum = 0;
            if (playerConfiguration.newWeapons != null)
            {
                lastNewWeaponNum = playerConfiguration.newWeapons.Length;
            }

            string[] newWeapons = new string[lastNewWeaponNum + newWeaponsArray.Count];
            int index = 0;
            if (playerConfiguration.newWeapons != null)
            {
                playerConfiguration.newWeapons.CopyTo(newWeapons, 0);
                index = playerConfiguration.newWeapons.Length;
            }
            foreach (UserWeapon weapon in newWeaponsArray)
            {
                newWeapons[index++] = weapon.id;
            }
            playerConfiguration.newWeapons = newWeapons;
            save();
            return newWeaponsArray[0];
        }
        else
        {
            return null;
        }
    }

    public void setNotNewWeapon(UserWeapon weapon)
    {
        if (playerConfiguration.newWeapons != null)
        {
            // List.Remove drops only the first occurrence of the id.
            List<string> weaponList = new List<string>(playerConfiguration.newWeapons);
            weaponList.Remove(weapon.id);
            playerConfiguration.newWeapons = weaponList.ToArray();
            save();
        }
    }

	public void checkSpinnerTime()
	{
		// Dividing ticks by 10,000,000 and then by 60, 60 and 24 gives whole days since year 1, so
		// any crossing of local midnight counts as a new day. For example, 23:59 followed by 00:01
		// triggers a refresh. lastUpdateSpinTime must hold a tick count, because long.Parse throws
		// otherwise.
		long lastUpdateTimeDays = long.Parse(playerConfiguration.lastUpdateSpinTime) / 10000000 / 60 / 60 / 24;

		long lastTimeDays = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
		if (lastTimeDays > lastUpdateTimeDays)
		{
            Debug.Log("today:" + lastTimeDays);
			playerConfiguration.lastUpdateSpinTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();

            // On a new day freeShuffleCount is capped at 99 and the spinner list is cleared; this
            // method does not save.
            if (playerConfiguration.freeShuffleCount > 99)
            {
                playerConfiguration.freeShuffleCount = 99;
            }

			playerConfiguration.spinnerItemList = null;
		}
	}

    public void checkSpecialOffTime()
    {
        if (playerConfiguration.completeMissionsCount >= specialOffShowedAfterMissionCount)
        {
            long lastUpdateTimeDays = long.Parse(playerConfiguration.specialOffStartTime) / 10000000 / 60 / 60 / 24;

            long lastTimeDays = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
            // A new offer starts on a new calendar day or when the stored duration is not
            // positive. Random.Range with ints excludes its upper bound, so the duration is from
            // 60 to 119 and specialOffIndex is 0 or 1.
            if (lastTimeDays > lastUpdateTimeDays || playerConfiguration.specialOffDurationMin <= 0)
            {
                playerConfiguration.specialOffDurationMin = UnityEngine.Random.Range(60, 120);

                playerConfiguration.specialOffStartTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
				playerConfiguration.specialOffIndex = UnityEngine.Random.Range(0,2);

                needPopupSpecialOff = true;
            }
        }
    }
    
    public void checkVungleTime()
    {
        long lastUpdateTimeDays = long.Parse(playerConfiguration.lastVungleTime) / 10000000 / 60 / 60 / 24;

        long lastTimeDays = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
        if (lastTimeDays > lastUpdateTimeDays)
        {
        }
    }

    public bool canShowVungle()
    {
        // Allowed while vungleTimes is 5 or less and the player has never paid.
        bool result = playerConfiguration.vungleTimes <= 5 && !playerConfiguration.isRMBPlayer;
        Debug.Log("canShowVungle:" + result);
        return result;
    }

    //有计算钻石是否够买
    public bool buyAmmo(UserWeapon weapon)
    {
        if (weapon != null)
        {
            // The cost comes from the weapon itself. The weapon named "electricSaw" adds
            // buyAmmoCount to the shared oil value instead of calling addAmmo. A null weapon or
            // too little resource returns false with no change.
            Resource needMoney = weapon.buyAmmoResource();
            Debug.Log("buyAmmo:" + needMoney.cash + " " + playerConfiguration.resource.cash);
            if (playerConfiguration.resource >= needMoney)
            {
                playerConfiguration.resource -= needMoney;

                if (weapon.name != "electricSaw")
                {
                    weapon.addAmmo();
                }
                else
                {
                    playerConfiguration.oil += weapon.buyAmmoCount;
                }
                GetInstance().save();
                return true;
            }
            else
            {
                return false;
            }
        }
        else 
        {
           return false;
        }
    }

	public bool isTutorialsOver
	{
		get 
		{
			// Strictly greater than 48, so state 48 itself still counts as in the tutorial.
			return playerConfiguration.tutorialsState>48;
		}
	}

    #region purchase

    public void addCash(int cash)
    {
        // Resource takes gold first and cash second, as addGold shows. This method does not save,
        // so the cash is stored only by a later save().
        playerConfiguration.resource += new Resource(0, cash);
    }

    public void addGold(int gold)
    {
        playerConfiguration.resource += new Resource(gold, 0);
        save();
    }
	
    public void addResource(Resource r)
    {
        playerConfiguration.resource += r;
        save();
    }

    /// <summary>
    /// Grants three of each of seven consumables, the first glove and 40 gold; each rewardItems and
    /// addGold call saves on its own.
    /// </summary>
    public void addFirstPurchaseBonus()
    {
        rewardItems(GetInstance().weaponConfiguration.normalGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.highGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.burnGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.healthRecover, 3);
        rewardItems(GetInstance().weaponConfiguration.timeFreeze, 3);
        rewardItems(GetInstance().weaponConfiguration.headLargen, 3);
        rewardItems(GetInstance().weaponConfiguration.zombieAttractTarget, 3);
        rewardItems(GetInstance().weaponConfiguration.gloves[0], 1);
        addGold(40);
    }

    public void purchaseResource(Resource r)
    {
        // The bonus is granted before isRMBPlayer is set, so only the first purchase gets it.
        if (!playerConfiguration.isRMBPlayer)
        { 
            addFirstPurchaseBonus();
        }
        playerConfiguration.isRMBPlayer = true;
        playerConfiguration.resource += r;

        save();
    }
    #endregion

    public bool isCutOff
    {
        get 
        {
            try
            {
                // The external cutoff string decides this. "ERROR" reuses the last value kept in
                // PlayerPrefs; "1" stores 1 and returns true; anything else, null included, stores
                // 0 and returns false. An exception returns false without storing anything.
                if (Lantevan.Transport.FTAdSetting.cutoff != null && Lantevan.Transport.FTAdSetting.cutoff == "ERROR") 
                {
                    //取之前保存的值
                    bool cutOff = PlayerPrefs.GetInt("cutoff") == 1;
                    return cutOff;
                }
                else if(Lantevan.Transport.FTAdSetting.cutoff != null && Lantevan.Transport.FTAdSetting.cutoff == "1")
                {
                    PlayerPrefs.SetInt("cutoff",1);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt("cutoff", 0);
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }

    public void checkTime()
    {
        // The daily checks run in this order: spinner, special offer, then daily tasks.
        checkSpinnerTime();
        checkSpecialOffTime();

        dailyTaskController.checkTime();
    }
    
    public void OnPaySuccess(string sku)
    {
        WeaponConfiguration.Payment payment = null;
        // The sku is looked up in payments and then in specialOffPayments, and later matches
        // overwrite earlier ones. A sku listed in both resolves to the special-offer entry and
        // records the buy time.
        foreach (WeaponConfiguration.Payment childPayment in GetInstance().weaponConfiguration.payments)
        {
            if (sku == childPayment.sku)
            {
                payment = childPayment;
            }
        }
        foreach (WeaponConfiguration.Payment childPayment in GetInstance().weaponConfiguration.specialOffPayments)
        {
            if (sku == childPayment.sku)
            {
                payment = childPayment;
                GetInstance().playerConfiguration.lastSpecialOffBuyTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
            }
        }
        if (payment != null)
        {
            // This is checked before purchaseResource sets isRMBPlayer, so the first-pay event
            // fires only once.
            if (!GetInstance().playerConfiguration.isRMBPlayer)
            {
                ThirdPartUtil.CountlyEvent("IAP_FIRST_PAY", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            }
            // When cutoff is on, the resource is multiplied by 1 + cutOffRate. For example, a rate
            // of 0.5 grants 1.5 times the listed amount.
            double discount = 1.0f;
            if (isCutOff)
            {
                discount = 1 + payment.cutOffRate;
            }
            Resource r1 = payment.resource * discount;
            GetInstance().purchaseResource(r1);
            GetInstance().save();
            
            // dollar holds cents: 499 becomes "4.99" for the Adx event and 4.99 for Countly.
            // Inserting the point two places from the end needs at least two digits.
            string dollarString = payment.dollar.ToString();
            dollarString = dollarString.Insert(dollarString.Length - 2, ".");
            ThirdPartUtil.AdxEvent(dollarString);
            ThirdPartUtil.CountlyEvent("IAP", payment.dollar/100.0);
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "TYPE", payment.sku);
        }
        else
        {
            Debug.Log("Has no payment found");
        }
    }

}
