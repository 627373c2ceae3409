/*
 * Runs the main map scene. Start reads the shared GameSetting state to choose the mission buttons,
 * feature buttons and at most a few popups to show, and decides whether to play a full-screen ad.
 * GenerateStory picks which missions appear on the map and gives each a position. These positions
 * are stored in playerConfiguration.missionInfoList and saved, so a mission keeps its spot on
 * later visits. The public On* handlers are wired to UI buttons. They either switch scenes through
 * LevelController, usually followed by topBarLogic.showLoading, or instantiate popup prefabs under
 * specialOffParent. Update handles the back key, the hold-to-open timer on the rate button and the
 * online-reward button animation, while coroutines poll for rewarded video and delay ads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameEntry : MonoBehaviour
{


    /// <summary>
    /// Used in GenerateStory: its fixed width sets the horizontal range for random mission button
    /// positions.
    /// </summary>
    public UIRoot root;
    public bool debugMission;

    /// <summary>
    /// Seconds the rate button must be held before OpenGiftDialog fires; Update compares
    /// giftOpenTimer against it.
    /// </summary>
    private const float OpenTrigger = 4;

    public GameObject mapButton;
    public Transform mapButtonPanel;
    public GameObject killAllMapButton;
    public GameObject protectMapButton;
    public GameObject bossMapButton;
    public GameObject timeLimitMapButton;


    public GameObject debugMissionGameObject;
    public Transform debugMapButtonPanel;
    public GameObject missionInfoObject;
    public Transform missionInfoParent;
    public TopBarLogic topBarLogic;

    public NewWeaponNotification newWeaponNotification;
    public UISprite newSprite;

    public GameObject spinnerBtn;
    public GameObject bankBtn;
    public GameObject tvBtn;
    public GameObject goldenBarBtn;



    public bool canGoBack;
    public FTExitDialogAdLandscape exitDialog;
    public GameObject clickMask;

    public GameObject clickMask2;

    public GameObject fromFirstLoadObject;

    public GameObject vungleButton;
    public GameObject vungleGold;
    public GameObject vungleGoldFlyObject;
    public GameObject vungleGoldWord;
    public GameObject topBarGoldObject;
    public GameObject topBarCashObject;
    public Transform vungleGoldWordParent;
    /// <summary>
    /// Set once a rewarded video is found available, so checkVungle does not show the gold button
    /// twice.
    /// </summary>
    private bool showVungle = false;
    /// <summary>
    /// Gold granted by OnClickVungleGold and shown on vungleGoldWord.
    /// </summary>
    public int vungleGoldNum;
    public GameObject spinnerNewSignObject;


    public GameObject ratePopupObject;
    public GameObject specialOffObject;
    public Transform specialOffParent;
    public GameObject specialOffBtn;

    public GameObject dailyTaskObject;
    public GameObject dailyTaskBtn;

    public GameObject onlineRewardObject;
    public GameObject onlineRewardBtn;

    public GameObject failRecommendObject;

    public GameObject luckOfMoneyGameObject;

    public GameObject endlessSniperMissionGameObject;

    public GameObject chrisObject;
    public GameObject[] chrisSigns;

    /// <summary>
    /// True only while the rate button is held down; OnPressRateBtn sets it and OnReleaseRateBtn or
    /// a completed hold clears it.
    /// </summary>
    private bool startOpenTimer;
    private static bool isShowAd = true;
    /// <summary>
    /// Set when the gift dialog opened during the current press, so the click that ends the hold
    /// does not also open the store page in ClickRate.
    /// </summary>
    private bool isOpenSuccess;
    private float giftOpenTimer;

    void Start()
    {
        // Tracks whether any popup (new weapon, rate, special offer, fail recommendation) was
        // shown, so the Chris tutorial at the end is only started when nothing else is covering
        // the screen.
        bool bg = false;
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            NGUITools.soundVolume = 1;
        }
        else
        {
            NGUITools.soundVolume = 0;
        }

        // The debug mission buttons are built for every static mission on each Start, whether or
        // not the debug panel is visible.
        GameSetting.GetInstance().checkTime();

        generateDebugStory();
        Screen.lockCursor = false;
        Screen.showCursor = true;

        bool needShowAd = true;

        //判断是否是第一次进入显示广告
        if (GameSetting.GetInstance().notShowAdThisSession == true)
        {
            needShowAd = true;
            fromFirstLoadObject.SetActive(true);
            StartCoroutine(loadServerSettings());
        }
        else
        {
            needShowAd = false;
        }
        // Cleared right after reading, so later returns to this scene in the same session skip the
        // first-entry ad and server settings load.
        GameSetting.GetInstance().notShowAdThisSession = false;

        // All optional feature buttons start hidden and are only re-enabled below once the
        // tutorial is past state 48.
        vungleButton.SetActive(false);
        vungleGold.SetActive(false);
        specialOffBtn.SetActive(false);
        dailyTaskBtn.SetActive(false);
        onlineRewardBtn.SetActive(false);

        // tutorialsState above 48 shows the full generated map. At 15 or below, only tutorial
        // mission 0 is placed. Between 16 and 48, only tutorial mission 1 is placed. No ad is
        // shown in either tutorial case.
        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {

            GenerateStory();

            // Example: with 9 completed missions the special offer button stays hidden, and with
            // 10 it appears.
            if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 10)
            {
                specialOffBtn.SetActive(true);
            }
            if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
            {
                dailyTaskBtn.SetActive(true);
            }

            onlineRewardBtn.SetActive(true);

            if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
            }

            // The online reward button spins only when its countdown has finished; otherwise its
            // rotation is reset so it does not freeze at an angle.
            if (CountdownTimer.IsEnd())
            {
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
            }
            else
            {
                onlineRewardBtn.transform.localRotation = Quaternion.identity;
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
            }


            if (GameSetting.GetInstance().vungleShowedState == 1 || GameSetting.GetInstance().vungleShowedState == 3)
            {
                vungleButton.SetActive(false);
                vungleGold.SetActive(false);
                vungleGoldWord.GetComponent<UILabel>().text = vungleGoldNum + "";
            }
        }
        else if (GameSetting.GetInstance().playerConfiguration.tutorialsState <= 15)
        {
            needShowAd = false;
            GameObject mapButtonGO = null;
            // The tutorial button is always a killAll prefab at the panel centre, bound to mission
            // index 0.
            mapButtonGO = Instantiate(killAllMapButton) as GameObject;
            mapButtonGO.name = "Tutorials_Story_0";
            mapButtonGO.transform.parent = mapButtonPanel;
            mapButtonGO.transform.localScale = new Vector3(1, 1, 1);
            mapButtonGO.transform.localRotation = Quaternion.identity;
            mapButtonGO.transform.localPosition = new Vector3(0, 0, -1);
            mapButtonGO.GetComponent<MapButton>().missionIndex = 0;

        }
        else
        {
            needShowAd = false;
            GameObject mapButtonGO = null;
            mapButtonGO = Instantiate(killAllMapButton) as GameObject;
            mapButtonGO.name = "Tutorials_Story_1";
            mapButtonGO.transform.parent = mapButtonPanel;
            mapButtonGO.transform.localScale = new Vector3(1, 1, 1);
            mapButtonGO.transform.localRotation = Quaternion.identity;
            mapButtonGO.transform.localPosition = new Vector3(0, 0, -1);
            mapButtonGO.GetComponent<MapButton>().missionIndex = 1;

        }

        //武器解锁判断
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
        {
            bg = true;

            newWeaponNotification.gameEntry = this;
            newWeaponNotification.setWeaponInfo((UserWeapon)LevelController.GetInstance().transmitObject);
            newWeaponNotification.gameObject.SetActive(true);
            LevelController.GetInstance().transmitObject = null;
            needShowAd = false;
        }
        else
        {
            // Set when the rate popup is shown, so the special offer popup is not stacked on top
            // of it.
            bool hasFullAds = false;
            //Rate
            if (!needShowAd)
            {
                Debug.Log("GameSetting.GetInstance().playerConfiguration.completeMissionsCount:" + GameSetting.GetInstance().playerConfiguration.completeMissionsCount);
                if (GameSetting.GetInstance().playerConfiguration.hasRated == false && !GameSetting.GetInstance().hasShowedRateThisSession
                    && GameSetting.GetInstance().completeMissionThisSession > 0 /*当次进入游戏完成了任务*/
                )
                {
                    // The two rate prompts are tiered. The first needs 6 or more completed
                    // missions with rateShowIndex 0. The second needs 12 or more with
                    // rateShowIndex 1. Each can appear at most once per session, and only after a
                    // mission was finished this session.
                    if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 6 && GameSetting.GetInstance().playerConfiguration.rateShowIndex == 0)
                    {
                        Debug.Log("Show ratePopupObject 1");

                        ratePopupObject.SetActive(true);
                        GameSetting.GetInstance().hasShowedRateThisSession = true;
                        hasFullAds = true;
                        bg = true;
                    }
                    else if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 12 && GameSetting.GetInstance().playerConfiguration.rateShowIndex == 1)
                    {
                        Debug.Log("Show ratePopupObject 2");

                        ratePopupObject.SetActive(true);
                        GameSetting.GetInstance().hasShowedRateThisSession = true;
                        hasFullAds = true;
                        bg = true;
                    }

                }
            }

            if (!hasFullAds && GameSetting.GetInstance().needPopupSpecialOff)
            {
                OnSpecialOff();
                bg = true;
            }
        }

        if (GameSetting.GetInstance().hasNewWeapon())
        {
            newSprite.gameObject.SetActive(true);
        }
        else
        {
            newSprite.gameObject.SetActive(false);
        }

        // The first entry of a session always schedules an ad. Otherwise, a non-paying player past
        // the tutorial gets a 50% chance of an ad each time completeMissionsCount has grown past
        // lastBigAdLevel. Example: lastBigAdLevel 7 and 8 completed gives a coin flip, and
        // lastBigAdLevel becomes 8, so a return without a new completion gets no ad.
        if (needShowAd)
        {

            StartCoroutine(showAd());
        }
        else
        {
            if (!GameSetting.GetInstance().playerConfiguration.isRMBPlayer)
            {
                if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
                {
                    if (GameSetting.GetInstance().playerConfiguration.lastBigAdLevel < GameSetting.GetInstance().playerConfiguration.completeMissionsCount)
                    {
                        GameSetting.GetInstance().playerConfiguration.lastBigAdLevel = GameSetting.GetInstance().playerConfiguration.completeMissionsCount;
                        // Random.Range with int arguments excludes the upper bound, so this yields
                        // 0 or 1.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            StartCoroutine(showAd());
                        }
                    }
                }
            }
        }


        if (GameSetting.GetInstance().playerConfiguration.freeSpinCount > 0)
        {
            spinnerNewSignObject.SetActive(true);
        }
        else
        {
            spinnerNewSignObject.SetActive(false);
        }

        // Started by name so that checkVungle can stop itself with StopCoroutine("checkVungle").
        StartCoroutine("checkVungle");

        if (checkFailRecommend())
        {
            bg = true;
        }

        //Chris Tutorials
        if (!bg && GameSetting.GetInstance().isChris
                && GameSetting.GetInstance().playerConfiguration.GetLevel() > 1
                && GameSetting.GetInstance().playerConfiguration.chrisTutorialsState <= 3
        )
        {
            GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 1;
            GameObject.Find("PlayerTutorials").GetComponent<PlayerTutorialsController>().ShowChris();
            Debug.Log("ShowChris");
        }
        else if (GameSetting.GetInstance().playerConfiguration.chrisTutorialsState <= 3)
        {
            GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 0;
        }

        // chrisObject and every entry in chrisSigns follow GameSetting.isChris together.
        if (GameSetting.GetInstance().isChris)
        {
            chrisObject.SetActive(true);
            foreach (GameObject g in chrisSigns)
            {
                g.SetActive(true);
            }
        }
        else
        {
            chrisObject.SetActive(false);
            foreach (GameObject g in chrisSigns)
            {
                g.SetActive(false);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {

        // The back key is ignored until the tutorial is over and the top bar allows going back.
        // The Heyzap overlay gets the first chance to consume it, then the exit dialog. The app
        // only quits when neither handles it.
        if (Input.GetKeyUp(KeyCode.Escape) && topBarLogic.canGoBack() && GameSetting.GetInstance().isTutorialsOver)
        {
            //热门列表吃掉返回键.
            if (Heyzap.HeyzapAds.OnBackPressed())
            {
                return;
            }
            if (exitDialog.Show())
            {
                return;
            }

            Application.Quit();
        }

        // Accumulates frame time while the rate button is held. Example: at 60 fps, roughly 240
        // frames pass before giftOpenTimer reaches 4, the dialog opens and the timer stops.
        if (startOpenTimer)
        {
            giftOpenTimer += Time.deltaTime;

            if (giftOpenTimer >= OpenTrigger)
            {
                giftOpenTimer = 0;
                startOpenTimer = false;
                OpenGiftDialog();
            }
        }

        // Same online reward animation rule as in Start, re-checked every frame so the button
        // starts spinning as soon as the countdown ends.
        if (CountdownTimer.IsEnd())
        {
            onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
        }
        else
        {
            onlineRewardBtn.transform.localRotation = Quaternion.identity;
            onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
        }
    }

    public void OnEquipManager()
    {
        LevelController.GetInstance().loadLevelAsync("Equip");
        topBarLogic.showLoading();
    }

    public void OnWeaponManager()
    {
        LevelController.GetInstance().loadLevelAsync("weapon");
        topBarLogic.showLoading();

    }

    public void OnTools()
    {
        LevelController.GetInstance().loadLevelAsync("propsManager");
        topBarLogic.showLoading();

    }

    public void OnSlot()
    {
        LevelController.GetInstance().loadLevelAsync("slot");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Unlike the other navigation handlers, this one loads synchronously and shows no loading
    /// indicator.
    /// </summary>
    public void OnCasinoTable()
    {
        LevelController.GetInstance().loadLevel("CasinoTable");
    }

    public void OnShop()
    {
        LevelController.GetInstance().loadLevelAsync("shop");
        topBarLogic.showLoading();
    }

    /// <summary>
    /// Creates one DebugMapButton per static mission, bound by array index, under
    /// debugMapButtonPanel.
    /// </summary>
    public void generateDebugStory()
    {
        StaticMissionContent.Mission[] missionArray = GameSetting.GetInstance().staticMissionContent.missions;
        foreach (StaticMissionContent.Mission mission in missionArray)
        {

            // IndexOf scans the array on each iteration, so building the buttons grows
            // quadratically with the mission count.
            int index = System.Array.IndexOf(missionArray, mission);
            // Lays buttons out in two columns: even indices at x -100, odd at x 100, with y
            // dropping 30 per row from 90. Example: index 5 gives x (1*2-1)*100 = 100 and y
            // -(2-3)*30 = 30. UIGrid.Reposition then re-lays out the panel's children.
            Vector3 position = new Vector3((index % 2 * 2 - 1) * 100, -(index / 2 - 3) * 30, -1);


            GameObject debugButton = Instantiate(mapButton) as GameObject;
            debugButton.GetComponent<DebugMapButton>().missionIndex = index;
            debugButton.transform.parent = debugMapButtonPanel;
            debugButton.transform.localPosition = position;
            debugButton.transform.localScale = new Vector3(1, 1, 1);
        }
        debugMapButtonPanel.gameObject.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Chooses which missions appear on the map, places each one without overlapping other buttons,
    /// instantiates the matching prefab by mission type, and saves the configuration. Indices 0 and
    /// 1 are tutorial missions and are never counted or chosen here.
    /// </summary>
    public void GenerateStory()
    {
        RefreshMissionPosition();
        bool[] precess = GameSetting.GetInstance().playerConfiguration.missionPrecess;
        int completedCount = 0;
        for (int i = 2; i < precess.Length; i++)
        {
            if (precess[i])
            {
                completedCount++;
            }
        }
        // The number of map missions grows with the completion ratio. Example: 10 of 50 done gives
        // 2 + (int)(0.2*4) = 2, raised to 3 by the rule below. 40 of 50 gives 2 + 3 = 5. Since at
        // most length-2 can be completed, the result never exceeds 5.
        int missionCount = 2 + (int)((completedCount / (float)precess.Length) * 4);
        if (completedCount == 0)
        {
            missionCount = 1;
        }
        if (completedCount >= 4 && missionCount <= 3)
        {
            missionCount = 3;
        }
        Debug.Log("num:" + missionCount);
        // Slots left at -1 are filled after the scan of unfinished missions.
        int[] missionIndex = new int[missionCount];
        for (int i = 0; i < missionCount; i++)
        {
            missionIndex[i] = -1;
        }
        int currentNum = 0;
        // Fills slots with the lowest-indexed unfinished missions first, stopping once
        // missionCount slots are taken.
        for (int i = 2; i < precess.Length; i++)
        {
            if (!precess[i])
            {
                missionIndex[currentNum++] = i;
                if (currentNum >= missionCount)
                {
                    break;
                }
            }
        }

        // Slots still empty mean there were fewer unfinished missions than slots. They are filled
        // from missions that already have a saved map position, or else from a random index in
        // 100..144.
        for (int i = 0; i < missionCount; i++)
        {
            if (missionIndex[i] < 0)
            {
                bool hasSavedMission = false;
                foreach (PlayerConfiguration.MissionInfo info in GameSetting.GetInstance().playerConfiguration.missionInfoList)
                {
                    bool isUnused = true;
                    for (int k = 0; k < missionCount; k++)
                    {
                        if (missionIndex[k] == info.index && missionIndex[k] > 0)
                        {
                            isUnused = false;
                        }
                    }
                    if (isUnused)
                    {
                        missionIndex[i] = info.index;
                        hasSavedMission = true;
                    }
                }
                if (!hasSavedMission)
                {
                    bool isRepeat = false;
                    do
                    {
                        // The int overload excludes 145. The loop redraws until the index differs
                        // from every other slot.
                        missionIndex[i] = UnityEngine.Random.Range(100, 145);
                        isRepeat = false;
                        for (int j = 0; j < missionCount; j++)
                        {
                            if (j != i && missionIndex[j] == missionIndex[i])
                            {
                                isRepeat = true;
                            }
                        }
                    }
                    while (isRepeat);
                }
            }
        }

        // A stored position with x equal to 0 is treated as "no saved position", because
        // GetMissionPosition returns Vector2.zero for unknown indices.
        for (int i = 0; i < missionCount; i++)
        {
            Vector2 position = GetMissionPosition(missionIndex[i]);
            if (position.x == 0)
            {

                while (true)
                {
                    // Example: a fixed width of 960 gives x in ±450. y is an integer draw from
                    // -120 to 149.
                    float xBoundry = root.GetFixedWidth() / 2.0f - 30;
                    position = new Vector2(UnityEngine.Random.Range(-xBoundry, xBoundry),
                               UnityEngine.Random.Range(-120, 150));
                    bool passed = true;
                    // A candidate is rejected if it lies within 150 units of any other mission
                    // that already has a saved position, or of any fixed feature button checked
                    // below. Drawing repeats until a spot passes, and the spot is then stored so
                    // it stays put on later visits.
                    for (int j = 0; j < missionCount; j++)
                    {
                        if (i != j)
                        {
                            if (GetMissionPosition(missionIndex[j]).x != 0)
                            {
                                float d = Vector2.Distance(position, GetMissionPosition(missionIndex[j]));
                                if (d <= 150)
                                {
                                    passed = false;
                                    break;
                                }
                            }
                        }
                    }
                    float dd = Vector2.Distance(position, spinnerBtn.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    dd = Vector2.Distance(position, bankBtn.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    dd = Vector2.Distance(position, tvBtn.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    dd = Vector2.Distance(position, goldenBarBtn.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    dd = Vector2.Distance(position, endlessSniperMissionGameObject.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    dd = Vector2.Distance(position, chrisObject.transform.localPosition);
                    if (dd <= 150)
                    {
                        passed = false;
                    }
                    if (passed)
                    {
                        AddMissionPosition(missionIndex[i], position);
                        break;
                    }
                }
            }
            Debug.Log("missionIndex[i]:" + missionIndex[i]);
            // Index directly into the static mission table, so every chosen index, including the
            // random 100..144 range, must exist there.
            StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[missionIndex[i]];

            GameObject go = null;

            // The prefab is picked by mission.type. Only these four type strings produce a button.
            if (mission.type == "boss")
            {
                go = Instantiate(bossMapButton) as GameObject;
            }

            if (mission.type == "killAll")
            {
                go = Instantiate(killAllMapButton) as GameObject;
            }


            if (mission.type == "protect")
            {
                go = Instantiate(protectMapButton) as GameObject;
            }

            if (mission.type == "timeLimit")
            {
                go = Instantiate(timeLimitMapButton) as GameObject;
            }

            go.transform.parent = mapButtonPanel;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localPosition = new Vector3(position.x, position.y, -1);
            go.GetComponent<MapButton>().missionIndex = missionIndex[i];
            if (go.GetComponent<MapButton>().colorChangerSprie != null)
            {
                // killAll buttons are tinted by difficulty: 5 gives red, 3 or 4 gives orange (1,
                // 0.73, 0), and lower values give white.
                if (mission.type == "killAll")
                {
                    if (mission.difficulty == 5)
                    {
                        go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1, 0, 0, 1);
                    }
                    else if (mission.difficulty >= 3)
                    {
                        go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1, 0.73f, 0, 1);
                    }
                    else
                    {
                        go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1, 1, 1, 1);
                    }

                }
            }
        }

        spinnerBtn.SetActive(true);

        // Persists newly added mission positions and any state changed earlier in Start.
        GameSetting.GetInstance().save();
    }

    /// <summary>
    /// Returns the saved map position for a mission index, or Vector2.zero when none is stored. A
    /// null list is replaced by an empty array first, so callers can iterate it safely.
    /// </summary>
    private Vector2 GetMissionPosition(int index)
    {
        if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
        {
            GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
        }
        foreach (PlayerConfiguration.MissionInfo info in GameSetting.GetInstance().playerConfiguration.missionInfoList)
        {
            if (info.index == index)
            {
                return new Vector2(info.x, info.y);
            }
        }
        return Vector2.zero;
    }

    private void AddMissionPosition(int index, Vector2 position)
    {
        Debug.Log("AddMissionPosition :" + index);
        // Arrays cannot grow, so the list is copied, appended and written back. Duplicate indices
        // are not checked here.
        List<PlayerConfiguration.MissionInfo> infoList = new List<PlayerConfiguration.MissionInfo>(GameSetting.GetInstance().playerConfiguration.missionInfoList);
        PlayerConfiguration.MissionInfo info = new PlayerConfiguration.MissionInfo();
        info.index = index;
        info.x = position.x;
        info.y = position.y;
        infoList.Add(info);
        GameSetting.GetInstance().playerConfiguration.missionInfoList = infoList.ToArray();
    }

    /// <summary>
    /// Ensures missionInfoList is non-null before GenerateStory reads it.
    /// </summary>
    private void RefreshMissionPosition()
    {
        if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
        {
            GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
        }
    }

    public void OnStartStory(int index)
    {


        // The chosen mission is handed to the next scene through the static
        // LevelController.nextMission before the load starts.
        StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[index];
        LevelController.nextMission = mission;

        Debug.Log("OnStartStory:" + index + " " + mission.scen);

        LevelController.GetInstance().loadLevelWithLoadingScen(mission.scen);
    }

    public void OnShowMissionInfo(int index)
    {

        StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[index];

        // Each call instantiates a new info panel under missionInfoParent. The "_C" suffix
        // distinguishes the clone from the prefab name.
        GameObject go = Instantiate(missionInfoObject) as GameObject;
        go.name = missionInfoObject.name + "_C";
        go.transform.parent = missionInfoParent;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.GetComponent<MissionInfoController>().mission = mission;
        go.GetComponent<MissionInfoController>().UpdateUI();
    }

    public void OnShowTutorials0MissionInfo()
    {
        OnShowMissionInfo(0);
    }

    public void OnShowTutorials1MissionInfo()
    {
        OnShowMissionInfo(1);
    }

    public void OnStartTutorials0Story()
    {

        OnStartStory(0);
    }

    public void OnStartTutorials1Story()
    {

        OnStartStory(1);
    }

    public void OnTest()
    {
        LevelController.GetInstance().loadLevelWithLoadingScen("street");
    }

    public void OnDebug()
    {
        // Toggles the debug mission panel built by generateDebugStory.
        debugMission = !debugMission;
        if (debugMission)
        {
            debugMissionGameObject.SetActive(true);
        }
        else
        {
            debugMissionGameObject.SetActive(false);
        }
    }

    public void OnSpinner()
    {
        LevelController.GetInstance().loadLevelAsync("Spinner");
        topBarLogic.showLoading();
    }

    public void OnProfile()
    {
        LevelController.GetInstance().loadLevelAsync("profile");
        topBarLogic.showLoading();
    }

    public void OnPushToBank()
    {
        // bankSource records which button opened the bank, and the string in transmitObject is how
        // the shop scene receives which section to open. The luck-of-money variants send "bank" or
        // "bank_cash" without setting a source.
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.BOTTOMPANEL;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToBankLuckOfMoney()
    {
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToBankLuckOfMoneyCash()
    {
        LevelController.GetInstance().transmitObject = "bank_cash";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToBankMap()
    {
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.MAP;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevel("shop");
        topBarLogic.showLoading();
    }

    public void OnPushToChris()
    {
        LevelController.GetInstance().loadLevel("ChrisWeapon");
        topBarLogic.showLoading();
    }

    public void OnDebugReset()
    {
        // Resets and reloads the settings, then returns to the previous scene.
        GameSetting.GetInstance().reset();
        GameSetting.GetInstance().refreshGameSetting();
        LevelController.GetInstance().backLastLevel();
    }

    /// <summary>
    /// Waits one second so the scene can settle, and skips the ad if a scene load has started in
    /// the meantime. showAdLong follows the same rule with a 3.5 second delay.
    /// </summary>
    IEnumerator showAd()
    {
        yield return new WaitForSeconds(1);
        if(!Application.isLoadingLevel)
        {
            ShowAD();
        }
    }

    public IEnumerator showAdLong()
    {
        yield return new WaitForSeconds(3.5f);
        if (!Application.isLoadingLevel)
        {
            ShowAD();
        }
    }

    void ClickPlay()
    {
        if(!Application.isLoadingLevel)
        {
            ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Play", 0);
        }

    }

    /// <summary>
    /// Opens the store page on click unless the hold on the same button already opened the gift
    /// dialog.
    /// </summary>
    void ClickRate()
    {
        if (isOpenSuccess)
        {
            return;
        }

        Application.OpenURL("market://details?id=com.lantevan.sniperzombie");

    }

    void ClickMore()
    {
    }

    public void OpenGiftDialog()
    {
        ThirdPartUtil.ShowGiftDialog();

        isOpenSuccess = true;
    }



    /// <summary>
    /// Pressing starts a fresh hold. isOpenSuccess is cleared so that a short tap still reaches
    /// ClickRate's store link.
    /// </summary>
    void OnPressRateBtn()
    {
        startOpenTimer = true;
        giftOpenTimer = 0;
        isOpenSuccess = false;
    }

    void OnReleaseRateBtn()
    {
        startOpenTimer = false;
        giftOpenTimer = 0;
    }

    public void OnShowVungle()
    {
        ThirdPartUtil.ShowVungle();
        ThirdPartUtil.CountlyEvent("CLICK_VUNGLE");
    }

    /// <summary>
    /// Called when a rewarded video completes. It counts the view and grants the gold through the
    /// same path as tapping the gold button.
    /// </summary>
    public void OnVungleAdEnd()
    {
        GameSetting.GetInstance().playerConfiguration.videoTimes++;
        OnClickVungleGold();
    }

    /// <summary>
    /// Hides the button and removes the idle tween from the gold icon. It then flies the icon along
    /// a three-point curve to the top bar gold label over 1 second. The gold is added right away,
    /// and the label refreshes afterwards in addVungleGold.
    /// </summary>
    public void OnClickVungleGold()
    {
        vungleGold.SetActive(false);
        Destroy(vungleGoldFlyObject.GetComponent<TweenPosition>());
        vungleGoldFlyObject.GetComponent<VungleGoldTopController>().setFlyMode();
        vungleGoldFlyObject.transform.parent = vungleGoldWordParent;
        // The midpoint lies a third of the way from the gold label to the start in x, and slightly
        // above the start. Example: start x 0 and label x 0.9 give a midpoint x of 0.6.
        Vector3 middleVector = new Vector3((topBarLogic.goldLabel.gameObject.transform.position.x * 2.0f / 3.0f) + (vungleGoldFlyObject.transform.position.x * 1.0f / 3.0f), vungleGoldFlyObject.transform.position.y + 0.1f, 0);

        Vector3[] thePath = new Vector3[3];
        thePath[0] = vungleGoldFlyObject.transform.position;
        thePath[1] = middleVector;
        thePath[2] = topBarLogic.goldLabel.gameObject.transform.position;

        iTween.MoveTo(vungleGoldFlyObject,
            iTween.Hash("path", thePath, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f));

        GameSetting.GetInstance().addGold(vungleGoldNum);

        StartCoroutine(addVungleGold());
    }

    IEnumerator addVungleGold()
    {
        // The wait matches the 1 second flight time, so the icon disappears and the top bar pulses
        // as it arrives.
        yield return new WaitForSeconds(1.0f);
        Destroy(vungleGoldFlyObject);
        topBarGoldObject.GetComponent<TweenScale>().enabled = true;
        topBarLogic.updateUserInfo();
    }

    public void OnSpecialOff()
    {
        // Clearing the flag stops Start from opening this popup again automatically on the next
        // visit.
        GameSetting.GetInstance().needPopupSpecialOff = false;
        GameObject go = Instantiate(specialOffObject) as GameObject;
        go.transform.parent = specialOffParent;
        go.transform.localPosition = new Vector3(0, 0, -140);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<SpecialOffPopupController>().gameEntry = this;
        go.GetComponent<SpecialOffPopupController>().updateData();
        go.SetActive(true);
    }

    /// <summary>
    /// Refreshes the feature buttons and top bar after a purchase completes.
    /// </summary>
    public void OnPaySuccess()
    {
        updateData();

        topBarLogic.updateUserInfo();
    }

    public void updateTopBar()
    {
        topBarLogic.updateUserInfo();
    }

    /// <summary>
    /// Polls every 10 seconds until a rewarded video is available, then shows the gold button once
    /// and stops further polling.
    /// </summary>
    IEnumerator checkVungle()
    {
        while (true)
        {

            if (showVungle == false)
            {
                if (Heyzap.HZIncentivizedAd.IsAvailable())
                {
                    showVungle = true;
                    vungleGold.SetActive(true);
                    StopCoroutine("checkVungle");
                }
                else
                {
                    Debug.LogError("NOTIsVungleAvailable");
                }
            }
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// 日常任务
    /// </summary>
    public void OnDailyTasks()
    {
        // Like the other popups, it is parented under specialOffParent at z -140 and given this
        // object so it can call back here.
        GameObject go = Instantiate(dailyTaskObject) as GameObject;
        go.transform.parent = specialOffParent;
        go.transform.localPosition = new Vector3(0, 0, -140);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<DailyTaskViewController>().gameEntry = this;
        go.GetComponent<DailyTaskViewController>().updateData();
        go.SetActive(true);
    }

    /// <summary>
    /// 在线奖励
    /// </summary>
    public void OnOnlineRewards()
    {
        GameObject go = Instantiate(onlineRewardObject) as GameObject;
        go.transform.parent = specialOffParent;
        go.transform.localPosition = new Vector3(0, 0, -140);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<OnlineRewardsViewController>().topBarLogic = topBarLogic;
        go.GetComponent<OnlineRewardsViewController>().gameEntry = this;
        go.GetComponent<OnlineRewardsViewController>().updateData();
        go.SetActive(true);
    }

    /// <summary>
    /// Re-applies the feature button rules from Start after state changes. Unlike Start, it also
    /// hides buttons whose conditions no longer hold, and resets the daily task button scale when
    /// its pulse stops.
    /// </summary>
    public void updateData()
    {
        if (GameSetting.GetInstance().isChris)
        {
            chrisObject.SetActive(true);
        }
        else
        {
            chrisObject.SetActive(false);
        }

        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 10)
            {
                specialOffBtn.SetActive(true);
            }
            else
            {
                specialOffBtn.SetActive(false);
            }
            if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
            {
                dailyTaskBtn.SetActive(true);
            }
            else
            {
                dailyTaskBtn.SetActive(false);
            }

            onlineRewardBtn.SetActive(true);

            if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
                dailyTaskBtn.transform.localScale = new Vector3(1, 1, 1);
            }

            if (CountdownTimer.IsEnd())
            {
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
            }
            else
            {
                onlineRewardBtn.transform.localRotation = Quaternion.identity;
                onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
            }


            if (GameSetting.GetInstance().vungleShowedState == 1 || GameSetting.GetInstance().vungleShowedState == 3)
            {
                vungleButton.SetActive(false);
                vungleGold.SetActive(true);
                vungleGoldWord.GetComponent<UILabel>().text = vungleGoldNum + "";
            }
            topBarLogic.updateUserInfo();
        }

    }

    public void ShowLuckOfMoney(Resource r)
    {
        GameObject go = Instantiate(luckOfMoneyGameObject) as GameObject;
        go.transform.parent = specialOffParent;
        go.transform.localPosition = new Vector3(0, 0, -140);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
        go.GetComponent<LuckOfMoneyController>().resource = r;
        go.GetComponent<LuckOfMoneyController>().updateData();
    }

    public bool checkFailRecommend()
    {
        // Two or more recorded failures trigger a recommendation popup with a random item. The
        // counter is reset, and the return value tells Start a popup was shown.
        if (GameSetting.GetInstance().failTimes >= 2)
        {
            GameObject go = Instantiate(failRecommendObject) as GameObject;
            go.transform.parent = specialOffParent;
            go.transform.localPosition = new Vector3(0, 0, -140);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.GetComponent<FailRecommendViewController>().fItem = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[UnityEngine.Random.Range(0, GameSetting.GetInstance().weaponConfiguration.failRecommendItems.Length)];
            // If the pick is not flagged as an item and the player already owns it, a new pick is
            // drawn from the first four entries of failRecommendItems.
            if (GameSetting.GetInstance().getPackItemNum(go.GetComponent<FailRecommendViewController>().fItem.item.id) > 0 && !go.GetComponent<FailRecommendViewController>().fItem.isItem)
            {
                go.GetComponent<FailRecommendViewController>().fItem = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[UnityEngine.Random.Range(0, 4)];
            }
            go.GetComponent<FailRecommendViewController>().updateGameObject = this.gameObject;
            go.GetComponent<FailRecommendViewController>().updateData();
            go.SetActive(true);

            GameSetting.GetInstance().failTimes = 0;

            return true;
        }
        return false;
    }

    public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().tryEquipCharacter(item);
    }

    public void OnFreeGold()
    {
        topBarLogic.OnFreeGold();
    }

    public void onBee()
    {
        // Exceptions from the third-party call are only logged, so a failure there does not escape
        // the button handler.
        try
        {
            ThirdPartUtil.ShowBee();
            ThirdPartUtil.CountlyEvent("BEE_CLICK", "TYPE", GameSetting.GetInstance().playerConfiguration.isRMBPlayer ? "PAID_USER" : "UNPAID_USER");
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

    }

    public void disablePanelEvent()
    {

        // Activates clickMask2; enablePanelEvent deactivates it again, so calls should be paired.
        clickMask2.SetActive(true);

    }

    public void enablePanelEvent()
    {
        clickMask2.SetActive(false);
    }

    public void OnEndlessSniper()
    {
        Debug.Log("OnEndlessSniper");
        GameObject go = Instantiate(endlessSniperMissionGameObject) as GameObject;
        go.transform.parent = missionInfoParent;
        go.transform.localPosition = new Vector3(0, 0, -140);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<EndlessSniperMissionViewController>().gameEntry = this;
        go.GetComponent<EndlessSniperMissionViewController>().updateData();

    }

    public void showVideo()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            // The listener reacts only to the "incentivized_result_complete" state, so the reward
            // is granted only when the video reports completion.
            Heyzap.HZIncentivizedAd.SetDisplayListener(delegate(string adState, string adTag)
            {
                if (adState == "incentivized_result_complete")
                {
                    OnVungleAdEnd();
                }
            });
            Heyzap.HZIncentivizedAd.Show();
        }
    }

    private bool isVideoReady(string videoName)
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }
}
