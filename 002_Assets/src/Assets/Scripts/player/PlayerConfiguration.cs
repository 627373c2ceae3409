/// <summary>
/// Saved player state: currencies, equipment slots, mission progress, tasks, spinner, timing
/// strings, settings and lifetime stats, plus level and level progress computed from total
/// experience.
/// </summary>
public class PlayerConfiguration
{
    public class EquipSlot
    {
        public string itemId;
        public int unlockState;
        /// <summary>
        /// Unlock price; UnlockItemConfirm shows gold when it is above zero, else cash.
        /// </summary>
        public Resource resource;
    }

    public class MissionInfo
    {
        public int index;
        public float x;
        public float y;
    }

    public class DailyTask
    {
        public string name;
        public int process;
        public int goalProcess;
        public int cashReward;
        public int goldReward;
        public bool isDailyTask;
        public bool isCollected;
    }

    public class SpinnerItem
    {
        public string name;
        public int count;
        public double rate;
        public bool hasReceived;
    }

    public int versionCode;
    public int tutorialsState;
    public int chrisTutorialsState;
    public Resource resource;
    public ChrisResource chrisResource;
    public int oil;
    public int experience;
    public int additionCompleteMissionCount;
    /// <summary>
    /// One flag per mission; each true entry counts once toward completeMissionsCount.
    /// </summary>
    public bool[] missionPrecess;
    public MissionInfo[] missionInfoList;
    public string[] newWeapons;

    public EquipSlot leftWeapon;
    public EquipSlot rightWeapon;
    public EquipSlot grenade;
    public EquipSlot bulletProof;
    public EquipSlot glove;
    public EquipSlot goldenClip;
    public EquipSlot goldenBullet;
    public EquipSlot[] itemSlots;

    public DailyTask[] dailyTasks;
    public SpinnerItem[] spinnerItemList;
    public int freeSpinCount;
    public int freeShuffleCount;

    //时间均为本地时间的Ticks
    public string lastChekDailyTaskTime;
    public string lastUpdateSpinTime;
    public string specialOffStartTime;
    public string lastSpecialOffBuyTime;
    public string lastVungleTime;
    public int specialOffDurationMin;
    public int specialOffIndex;

    public bool isSoundOn;
    public bool isMusicOn;
    public bool isLeftHandAim;
    public double sensitivity;
    public bool hasRated;
    public int rateShowIndex;
    public bool isRMBPlayer;
    public bool hasBuyChrisGift;
    public bool isNotNewToScopeMode;
    public bool shouldShowSwitchBtnHelper;
    public int lastBigAdLevel;
    public int videoTimes;
    public int vungleTimes;
    public int luckOfAmmoNotifyShowedTimes;

    /// <summary>
    /// Lifetime counters; a story adds its kills and headshots when it ends, win or lose.
    /// </summary>
    public int killZombieCount;
    public int deaths;
    public int shootHeadCount;
    public int maxEndlessSniperWave;
    public int endlessSniperWeaponIndex;

    public int cash
    {
        // Forwards to resource, which must not be null.
        get { return resource.cash; }
        set { resource.cash = value; }
    }

    public int gold
    {
        get { return resource.gold; }
        set { resource.gold = value; }
    }

    //完成过的关卡数加上重复完成的次数
    public int completeMissionsCount
    {
        get
        {
            // Example: missionPrecess true, false, true and additionCompleteMissionCount 2 give 4;
            // a null array counts only the addition.
            int count = additionCompleteMissionCount;
            if (missionPrecess != null)
            {
                foreach (bool done in missionPrecess)
                {
                    if (done)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    //从1级升到level级需要的总经验：每升一级需要 100*当前等级
    static int LevelExp(int level)
    {
        // Level 2 needs 100, level 3 needs 300, level 4 needs 600.
        return 50 * level * (level - 1);
    }

    public int GetLevel()
    {
        int level = 1;
        // Climbs while the next level's total is reached: 250 experience passes 100 but not 300,
        // so level 2; negative experience stays at 1.
        while (experience >= LevelExp(level + 1))
        {
            level++;
        }
        return level;
    }

    //当前等级的经验进度 0~1
    public float GetLevelRate()
    {
        int level = GetLevel();
        // With 250 experience: (250 - 100) / (300 - 100) = 0.75.
        return (experience - LevelExp(level)) / (float)(LevelExp(level + 1) - LevelExp(level));
    }
}
