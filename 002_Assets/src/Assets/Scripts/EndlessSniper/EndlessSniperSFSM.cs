/*
 * Runs the endless sniper waves as a loop. OnChangeNextState raises wave, refreshes the difficulty
 * rates, waits, then activates a random subset of the state's generators, each loaded with a
 * zombie type drawn by tier weights. Each generator reports back through OnEventDone, and once
 * every active generator is done the next wave starts. Kills, headshots and cash feed counters and
 * the HUD as they happen. OnMissionFailed or OnExit, whichever comes first, builds a MissionReward
 * and loads the score scene; isOver blocks the other from running afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessSniperSFSM : MonoBehaviour
{
    public bool test = false;
    [System.Serializable]
    public class State
    {
        public List<GameObject> eventList;
        public double deltaTime;

        public bool warningFrontWord;
        public bool warningAfterWord;

        public State()
        {
            eventList = new List<GameObject>();
        }
    }

    /// <summary>
    /// Below wave 10 the count grows by one every two waves: wave 1 gives 1, wave 4 gives 3 and
    /// wave 10 gives 6. After that it is wave/10+6, capped at 12, so wave 11 gives 7 and wave 60
    /// gives 12. OnChangeNextState also caps it at the size of eventList.
    /// </summary>
    public int activeZombieGeneratorNum
    {
        get
        {
            if(wave <= 10)
            {
                return wave / 2 + 1;
            }
            
            return Mathf.Min(wave / 10 + 6,12);
        }
    }

    /// <summary>
    /// Starts at 0. The first OnChangeNextState raises it to 1 before anything reads it for
    /// spawning.
    /// </summary>
    private int wave;

    public int zombieNum
    {
        // Always 1, so each active generator spawns one zombie and the wave total equals the
        // number of active generators.
        get { return 1; }
    }

    public float zombieDeltaTime
    {
        // The spawn interval shrinks as waves rise: wave 1 gives 9.9 seconds and wave 50 gives 5
        // seconds. From wave 100 on it stays at the 0.001 floor.
        get { return Mathf.Max((100f - wave) / 10f,0.001f); }
    }

    public EndlessZombieProfile endlessZombieProfile;
    private bool isWin;
    public State state;

    [HideInInspector]
    /// <summary>
    /// 击杀僵尸个数
    /// </summary>
    public int killZombieNum = 0;

    [HideInInspector]
    public int headShotsNum = 0;

    [HideInInspector]
    public int totalShotsNum = 0;
    
    [HideInInspector]
    public int cashRewards = 0;
    
    [HideInInspector]
    public int headshotCashRewards = 0;

    [HideInInspector]
    public int exp = 0;

    /// <summary>
    /// zombie总数
    /// </summary>
    [HideInInspector]
    public int sumZombie = 0;

    [HideInInspector]
    private float lastCheckKillStreakTime;
    /// <summary>
    /// Counts kills in which each kill came less than 5 seconds after the one before it.
    /// </summary>
    private int killStreak = 0;
    /// <summary>
    /// 开始时间
    /// </summary>
    [HideInInspector]
    public float startTime;
    private EndlessSniperController endlessSniperController;

    /// <summary>
    /// 游戏是否已经结束
    /// </summary>
    public bool isOver;

    /// <summary>
    /// Per-wave counters behind the HUD's remaining/total kill display. Both are reset at the start
    /// of each wave.
    /// </summary>
    private int currentWaveSum;
    private int currentWaveKill;

    /// <summary>
    /// Running totals of milestone bonuses earned during this run. They are added to the final
    /// reward.
    /// </summary>
    private Resource bestWaveResource;
    private int bestExp;

    public float hp_rate
    {
        get
        {
            // Grows slightly slower than the square of wave. For example, wave 10 gives 10^1.9/30
            // + 3, which is about 5.65.
            return (Mathf.Pow(wave,1.9f) / 30f) + 3;
        }
    }

    public float attack_Rate
    {
        // Rises linearly from 0.5; wave 25 gives 1.0.
        get { return (wave / 50f) + 0.5f; }
    }


    /// <summary>
    /// The four tier weights go into one random draw. At wave 100 they are 1, 0.5, 0.2 and 0.1, so
    /// tier 1 takes about 56% of the draws, and the higher tiers are near zero in early waves.
    /// </summary>
    public float t1Rate
    {
        get { return 1f; }
    }
    
    public float t2Rate
    {
        get { return wave / 200f; }
    }
    
    public float t3Rate
    {
        get { return wave / 500f; }
    }
    
    public float t4Rate
    {
        get { return wave / 1000f; }
    }
    
    public Resource waveResource
    {
        get { return GetResourceWithWave(wave); }
    }
    
    /// <summary>
    /// Milestone bonus. For wave 15, w/5 is 3 and 3^1.5 is about 5.196, which truncates to 5 and
    /// gives Resource(3, 2500). The truncation happens before the multiply by 500.
    /// </summary>
    public static Resource fWaveResource(int w)
    {
        return new Resource(w / 5,(int)Mathf.Pow(w / 5,1.5f) * 500);        
    }
    
    public static int fWaveExp(int w)
    {
        return w;
    }
    
    public int waveExp
    {
        // End-of-run exp for the wave reached, three per wave.
        get { return (wave * 3); }
    }

    /// <summary>
    /// Base end-of-run resource. For example, wave 9 gives 9^1.5 = 27, times 5 = 135, so
    /// Resource(0, 135).
    /// </summary>
    public static Resource GetResourceWithWave(int wave)
    {
        int x = wave;
        
        return new Resource(0,(int)Mathf.Pow(x,1.5f) * 5);
    }


    // Use this for initialization
    void Start() {

		// Sets up the zero bonus totals and a zombie profile at wave 0 rates, which are
		// overwritten as soon as the first wave begins.
		bestWaveResource = new Resource(0,0);
		endlessZombieProfile = new EndlessZombieProfile();
		endlessZombieProfile.attack_Rate = attack_Rate ;
		endlessZombieProfile.hp_rate = hp_rate;
		startTime = Time.time;
		
		// The scene needs an object with exactly this name carrying EndlessSniperController; if
		// Find returns null, GetComponent throws.
		endlessSniperController = GameObject.Find("EndlessSniperController").GetComponent<EndlessSniperController>();

        // Starts wave 1.
        StartCoroutine(OnChangeNextState());
    }
	
    // Update is called once per frame
    void Update()
    {
        if(test)
        {
            test = false;
        }
    }

    /// <summary>
    /// Called back by each generator. It advances only when every non-null, active object in
    /// eventList reports isDone.
    /// </summary>
    public void OnEventDone(SZEvent ev)
    {
        Debug.Log("SFSM OnEvent Done :" + ev._fkInstanceID);
        State currentState = state;
        bool isAllAreDone = true;

        foreach (GameObject go in currentState.eventList)
        {
            // Inactive or destroyed entries are skipped, so generators not used this wave cannot
            // hold the wave open.
            if (go != null && go.activeSelf)
            {
                SZEvent zev = go.GetComponent<SZEvent>();
                Debug.Log("SFSM Checking isDone:" + zev.gameObject.name + " isDone:" + zev.isDone);

                if (!zev.isDone)
                {
                    isAllAreDone = false;
                }
            }
        }

        if (isAllAreDone)
        {
            Debug.Log("Change TO Next State");
            // Before the next wave, every tagged follow target that has a ZombieAttractTarget is
            // sent into its die coroutine.
            GameObject[] npcFollowTargets = GameObject.FindGameObjectsWithTag("npc_follow_target");
            if (npcFollowTargets != null && npcFollowTargets.Length > 0)
            {
                for (int i = npcFollowTargets.Length - 1; i >= 0; i--)
                {
                    GameObject followTarget = npcFollowTargets[i];
                    if (followTarget.GetComponent<ZombieAttractTarget>() != null)
                    {
                        StartCoroutine(followTarget.GetComponent<ZombieAttractTarget>().die());
                    }
                }
            }
            StartCoroutine(OnChangeNextState());
        }
    }

    /// <summary>
    /// 转换到下一个状态
    /// </summary>
    public IEnumerator OnChangeNextState()
    {
        wave++;
        // Only a new record on a multiple of 5 pays a bonus. For example, reaching wave 15 with a
        // record of 10 waits 1 second, stores 15, adds Resource(3, 2500) and 15 exp, and shows the
        // banner.
        if(wave % 5 == 0 && wave > GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave)
        {
            yield return new WaitForSeconds(1f);

            GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = wave;
            
            Resource r = fWaveResource(wave);
            int exp = fWaveExp(wave);
            
            bestWaveResource += r;
            bestExp += exp;
            
            endlessSniperController.endlessSniperUIManager.ShowBestWave(wave,r,exp);
        }

        // The counters are reset before the HUD shows the new wave, so kills from the last wave
        // don't carry over.
        currentWaveSum = 0;
        currentWaveKill = 0;
        endlessSniperController.OnUpdateWave(wave);

        // The rates are recomputed here because they depend on the wave that was just raised.
        endlessZombieProfile.attack_Rate = attack_Rate;
        endlessZombieProfile.hp_rate = hp_rate;
        State currentState = state;
        
        if(currentState.warningFrontWord)
        {
            endlessSniperController.showWarningWord("wave " + wave);
        }
        
        yield return new WaitForSeconds((float)currentState.deltaTime);
        
        if(currentState.warningAfterWord)
        {
            endlessSniperController.showWarningWord("wave " + wave);
        }
        
        // The cap keeps the activation loop from asking for more generators than the state holds.
        int eventNum = activeZombieGeneratorNum;
        if(eventNum > currentState.eventList.Count)
            eventNum = currentState.eventList.Count;

        currentWaveSum = eventNum * zombieNum;
        endlessSniperController.endlessSniperUIManager.OnUpdateKillNumWithNoAnim(currentWaveSum - currentWaveKill,currentWaveSum);

        // Swaps each slot with a random slot, so a different subset of generators comes first for
        // each wave.
        for(int i = 0;i < currentState.eventList.Count;i++)
        {
            GameObject temp = currentState.eventList[i];
            int index = Random.Range(0,currentState.eventList.Count);
            currentState.eventList[i] = currentState.eventList[index];
            currentState.eventList[index] = temp;
        }

        float rateSum = t1Rate + t2Rate + t3Rate + t4Rate;
        
        for (int i = 0; i < currentState.eventList.Count; i++)
        {
            GameObject go = currentState.eventList[i];
            
            // Only the first eventNum generators are switched on and configured; the rest are not
            // touched.
            if (i < eventNum)
            {
                go.SetActive(true);

                EndlessSniperZombieGenerator ev = go.GetComponent<EndlessSniperZombieGenerator>();
                ev.endlessZombieProfile = endlessZombieProfile;
                // Registering this callback is what lets each generator report completion and
                // drive the wave loop.
                ev.OnEventDone = OnEventDone;
                ev.num = zombieNum;
                
                string[] zombieType = new string[zombieNum];
                
                for(int j = 0;j < zombieNum;j++)
                {
                    // The draw is compared with cumulative weights. At wave 100 the sum is 1.8: a
                    // draw below 1 picks tier 1, below 1.5 picks tier 2, below 1.7 picks tier 3,
                    // and anything higher picks tier 4.
                    float rate = Random.Range(0f,rateSum);
                    
                    if(rate < t1Rate)
                    {
                        zombieType[j] = Const.t1[Random.Range(0,Const.t1.Length)];
                    }
                    else if(rate < t1Rate + t2Rate)
                    {
                        zombieType[j] = Const.t2[Random.Range(0,Const.t2.Length)];
                    }
                    else if(rate < t1Rate + t2Rate + t3Rate)
                    {
                        zombieType[j] = Const.t3[Random.Range(0,Const.t3.Length)];
                    }
                    else
                    {
                        zombieType[j] = Const.t4[Random.Range(0,Const.t4.Length)];
                    }
                }
                
                ev.zombieList = zombieType;
                
                ev.deltaTime = zombieDeltaTime;
                
                ev.activeSZEvent();

            }
        }
        yield return null;
    }

    /// <summary>
    /// Updates the run and wave kill counts, refreshes the HUD, extends or restarts the streak, and
    /// records a daily-task kill.
    /// </summary>
    public void addKills(int sexp)
    {
        killZombieNum++;
        currentWaveKill++;
        
        endlessSniperController.endlessSniperUIManager.OnUpdateKillNum(currentWaveSum - currentWaveKill,currentWaveSum);

        // A kill within 5 seconds of the previous one extends the streak; a slower kill restarts
        // it at 1.
        if (Time.time - lastCheckKillStreakTime < 5f)
        {
            killStreak++;
        }
        else
        {
            killStreak = 1;
        }

        // Every tenth kill in a streak pays the streak length as cash: 10 at the tenth kill, 20 at
        // the twentieth, and so on.
        if (killStreak % 10 == 0)
        {
            addCash(killStreak);
        }

        lastCheckKillStreakTime = Time.time;

        GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
    }
    
    public void addHeadShot(int cash)
    {
        // A non-positive headshot value still counts the headshot, but pays 0 cash.
        if (cash <= 0)
        {
            cash = 0;
        }
        headShotsNum++;
        headshotCashRewards += cash;
        GameSetting.GetInstance().addCash(cash);

        GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
    }

    public void addShot()
    {
        totalShotsNum++;
    }
    
    public void addCash(float cash)
    {
        // Fractions are dropped, so 12.7 pays 12.
        cashRewards += (int)cash;
        GameSetting.GetInstance().addCash((int)cash);
    }

    /// <summary>
    /// Records the run's totals into the player profile, builds the reward, flags isOver so this
    /// and OnExit run at most once, and loads the score scene after 3.5 seconds so the fail effect
    /// can play.
    /// </summary>
    public void OnMissionFailed()
    {
        if (endlessSniperController != null && !isOver)
        {
            GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
            GameSetting.GetInstance().playerConfiguration.deaths++;
            GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;

            MissionReward missionReward = new MissionReward();
            missionReward.lostHP = endlessSniperController.getDamageReceiveRate();
            missionReward.isSuccess = false;
            missionReward.resource.gold = 0;
            missionReward.resource.cash = cashRewards;
            missionReward.headshots = headShotsNum;
            missionReward.kills = killZombieNum;
            missionReward.headshots = headShotsNum;
            
            // Wave exp plus milestone exp. For example, dying on wave 12 with 10 milestone exp
            // gives 36 + 10 = 46.
            missionReward.exp = waveExp + bestExp;
            missionReward.time = (int)(Time.time - startTime);
            missionReward.headshotCash = headshotCashRewards;
            
            missionReward.wave = wave;
            missionReward.endlessResource = waveResource + bestWaveResource;

            isOver = true;

            endlessSniperController.ShowFailEffect();
            LevelController.GetInstance().transmitObject = missionReward;
            StartCoroutine(LoadScoreLevelDelay(3.5f));
        }
    }

    /// <summary>
    /// Builds the same reward as OnMissionFailed, but loads the score scene with no delay.
    /// </summary>
    public void OnExit()
    {
        if (endlessSniperController != null && !isOver)
        {
            GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
            GameSetting.GetInstance().playerConfiguration.deaths++;
            GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;
            
            MissionReward missionReward = new MissionReward();
            missionReward.lostHP = endlessSniperController.getDamageReceiveRate();
            missionReward.isSuccess = false;
            missionReward.resource.gold = 0;
            missionReward.resource.cash = cashRewards;
            missionReward.headshots = headShotsNum;
            missionReward.kills = killZombieNum;
            missionReward.headshots = headShotsNum;
            
            missionReward.exp = waveExp + bestExp;
            missionReward.time = (int)(Time.time - startTime);
            missionReward.headshotCash = headshotCashRewards;
            
            missionReward.wave = wave;
            missionReward.endlessResource = waveResource + bestWaveResource;

            isOver = true;

            endlessSniperController.ShowFailEffect();
            LevelController.GetInstance().transmitObject = missionReward;
            StartCoroutine(LoadScoreLevelDelay(0f));
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    private IEnumerator LoadScoreLevelDelay(float time)
    {
        yield return new WaitForSeconds(time);

        endlessSniperController.OnGameExit();
        
        LevelController.GetInstance().loadLevelWithClearStack("endlessSniperScore");
    }
}
