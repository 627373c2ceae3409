/*
 * Keeps the player's daily tasks in ten persisted slots, one per Type value, and picks today's
 * four on each new day. The constructor makes sure ten slots exist and then calls checkTime. On a
 * new day, checkTime rebuilds every slot and flags one task from slots 0–2, one from 3–5, one from
 * 6–7 or slot 8, and slot 9 as the all-complete bonus. Gameplay reports progress through
 * addTaskRecord, readers use todayTask and the completion checks, and getReward pays out each
 * finished task once and saves.
 */
using UnityEngine;
using System;

public class DailyTaskController
{



    /// <summary>
    /// 任务类型
    /// </summary>
    public enum Type
    {
        KILL_ZOMBIE,//杀死丧尸
        HEADSHOT,//获得爆头
        COMPLETEMISSION,//完成关卡
        GETS,//获得S
        COMPELETE_PROTECT_MISSION,//通关守护关卡
        KILL_ZOMBIE_WITH_GENERAD,//使用手雷杀死丧尸
        UPGRADE_WEAPON,//武器升级
        PLAY_SPINNER,//让幸运转盘次数
        OFFWALL,//完成offwall的任务
        COMPELETEALL,//完成三个每日任务

    }



    GameSetting gameSetting;


    public DailyTaskController(GameSetting gameSetting)
    {
        this.gameSetting = gameSetting;
        // A null array or fewer than ten slots would break every lookup by Type, so the whole
        // array is replaced and any old entries are dropped.
        if (gameSetting.playerConfiguration.dailyTasks == null || gameSetting.playerConfiguration.dailyTasks.Length < 10)
        {
            gameSetting.playerConfiguration.dailyTasks = new PlayerConfiguration.DailyTask[10];
            for (int i = 0; i < 10; i++)
            {
                gameSetting.playerConfiguration.dailyTasks[i] = new PlayerConfiguration.DailyTask();
            }
        }
        // Runs after the array exists, because checkTime writes into all ten slots.
        checkTime();
    }

    /// <summary>
    /// Called on every call that passes the guards, even when no count rose.
    /// </summary>
    public System.Action taskListener;//当任务数据发生变化的监听

    public void addTaskRecord(Type type)
    {
        if (!gameSetting.isTutorialsOver || gameSetting.playerConfiguration.completeMissionsCount <= 1)
        {//These lines ensure the player will not hear the task noise within the first two missions.

            return;
        }


        if (gameSetting.playerConfiguration.dailyTasks == null || gameSetting.playerConfiguration.dailyTasks.Length <= 9)
        {
            return;
        }
        // Counts only today's tasks and stops at goalProcess, so a kill past 100 of 100 changes
        // nothing.
        if ((int)type <= 10 &&
            gameSetting.playerConfiguration.dailyTasks[(int)type].process < gameSetting.playerConfiguration.dailyTasks[(int)type].goalProcess
            && gameSetting.playerConfiguration.dailyTasks[(int)type].isDailyTask)
        {
            gameSetting.playerConfiguration.dailyTasks[(int)type].process++;
        }
        if (taskListener != null )
        {
            taskListener();
        }


    }


    /// <summary>
    /// 任务是否完成了
    /// </summary>
    /// <returns><c>true</c> if this instance is task completed the specified d; otherwise, <c>false</c>.</returns>
    /// <param name="d">D.</param>
    public bool isTaskCompleted(PlayerConfiguration.DailyTask d)
    {
        // A slot that was not chosen today never counts as completed, whatever its progress.
        if (d.process >= d.goalProcess && d.isDailyTask)
        {
            return true;
        }
        return false;
    }

    public void getReward(PlayerConfiguration.DailyTask d)
    {
        // isCollected limits the payout to once per task; it is set before save so the flag is
        // stored with the new balance.
        if (d.process >= d.goalProcess && d.isDailyTask && !d.isCollected)
        {
            ThirdPartUtil.CountlyEvent("DAILY_TASK", "TASK", d.name);
            gameSetting.addCash(d.cashReward);
            gameSetting.addGold(d.goldReward);
            d.isCollected = true;
            gameSetting.save();
        }
    }

    public bool isAllCollect()
    {
        PlayerConfiguration.DailyTask[] ts = todayTask();
        foreach (PlayerConfiguration.DailyTask d in ts)
        {
            if (!d.isCollected)
            {
                return false;
            }

        }
        return true;
    }

    public PlayerConfiguration.DailyTask[] todayTask()
    {
        // Holds the four flagged slots, copied in slot order, so after checkTime's pick the slot 9
        // bonus lands at index 3.
        PlayerConfiguration.DailyTask[] ts = new PlayerConfiguration.DailyTask[4];
        int index = 0;
        for (int i = 0; i < 10; i++)
        {
            if (gameSetting.playerConfiguration.dailyTasks[i].isDailyTask)
            {
                ts[index++] = gameSetting.playerConfiguration.dailyTasks[i];
            }
        }
        return ts;

    }

    public bool hasCompletedMissionButNotGetReward()
    {

        PlayerConfiguration.DailyTask[] ts = todayTask();
        int w = 0;
        // Checks the three regular tasks; any one that is finished and unpaid is enough.
        for (int i = 0; i < 3; i++)
        {
            if (isTaskCompleted(ts[i]))
            {
                w++;
            }
            if (isTaskCompleted(ts[i]) && !ts[i].isCollected)
            {
                return true;
            }
        }
        // With all three done, an unpaid bonus in ts[3] counts even though its own progress is not
        // checked here.
        if (w == 3)
        {//完成所有任务
            if (!ts[3].isCollected)
            {
                return true;
            }
        }
        return false;
    }


    public void checkTime()
    {


        // Ticks are 100 ns, so dividing by 10^7, 60, 60 and 24 gives whole days; 864000000000
        // ticks is day 1. long.Parse throws if the stored stamp is not a number.
        long oldTime = long.Parse(gameSetting.playerConfiguration.lastChekDailyTaskTime) / 10000000 / 60 / 60 / 24;
        long currTime = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;

        // The stamp is rewritten on every call, so a second call on the same day does not
        // regenerate; a clock moved back just stores the earlier day.
        gameSetting.playerConfiguration.lastChekDailyTaskTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();

        // Only a later day number rebuilds the tasks, which also wipes their progress and
        // collected flags.
        if (currTime > oldTime)
        {
            for (int j = 0; j < 10; j++)
            {
                gameSetting.playerConfiguration.dailyTasks[j] = new PlayerConfiguration.DailyTask();
            }
            // Random.Range with ints excludes its upper bound, so this picks slot 0, 1 or 2, and
            // the next line picks 3, 4 or 5.
            gameSetting.playerConfiguration.dailyTasks[UnityEngine.Random.Range(0, 3)].isDailyTask = true;
            gameSetting.playerConfiguration.dailyTasks[UnityEngine.Random.Range(3, 6)].isDailyTask = true;
            // The groups never overlap, so exactly four slots are flagged: one of 6 or 7 for
            // isRMBPlayer, otherwise slot 8, plus slot 9.
            if (gameSetting.playerConfiguration.isRMBPlayer)
            {
                gameSetting.playerConfiguration.dailyTasks[UnityEngine.Random.Range(6, 8)].isDailyTask = true;
            }
            else
            {
                gameSetting.playerConfiguration.dailyTasks[8].isDailyTask = true;
            }

            gameSetting.playerConfiguration.dailyTasks[9].isDailyTask = true;
            // Goals and rewards are set for all ten slots, whether flagged or not.
            for (int i = 0; i < 10; i++)
            {

                PlayerConfiguration.DailyTask d = gameSetting.playerConfiguration.dailyTasks[i];
                switch (i)
                {
                    case 0:
                        //killzombie
                        bool r = UnityEngine.Random.Range(0, 2) == 0;
                        // A coin flip picks the easy or hard variant; true gives 100 kills for
                        // 1000 cash, false gives 200 for 2000.
                        d.goalProcess = r ? 100 : 200;
                        d.cashReward = r ? 1000 : 2000;
                        d.name = "Kill " + d.goalProcess.ToString() + " Zombies";
                        break;
                    case 1:
                        //HEADSHOT
                        bool r1 = UnityEngine.Random.Range(0, 2) == 0;
                        d.goalProcess = r1 ? 50 : 100;
                        d.cashReward = r1 ? 1000 : 2000;
                        d.name = "Get " + d.goalProcess.ToString() + " Headshots";
                        break;
                    case 2:
                        //COMPLETEMISSIONS
                        bool r2 = UnityEngine.Random.Range(0, 2) == 0;
                        d.goalProcess = r2 ? 3 : 5;
                        d.cashReward = r2 ? 500 : 1000;
                        d.name = "Compelte " + d.goalProcess.ToString() + " Missions";
                        break;
                    case 3:
                        //GETS
                        d.goalProcess = 1;
                        // Slots 3–8 set goldReward, slots 0–2 set cashReward, and slot 9 sets
                        // both.
                        d.goldReward = 3;
                        d.name = "Complete a mission with an S rating";
                        break;
                    case 4:
                        //COMPELETE_PROTECT_MISSION
                        d.goalProcess = 1;
                        d.goldReward = 2;
                        d.name = "Complete a Protection mission";
                        break;
                    case 5:
                        //KILL_ZOMBIE_WITH_GENERAD
                        bool r3 = UnityEngine.Random.Range(0, 2) == 0;
                        d.goalProcess = r3 ? 25 : 50;
                        d.goldReward = r3 ? 2 : 5;
                        d.name = "Kill " + d.goalProcess.ToString() + " Zombies using Grenades";
                        break;
                    case 6:
                        //UPGRADE_WEAPON
                        bool r4 = UnityEngine.Random.Range(0, 2) == 0;
                        d.goalProcess = r4 ? 1 : 3;
                        d.goldReward = r4 ? 2 : 4;
                        d.name = "Upgrade weapon" + d.goalProcess.ToString() + " times";
                        break;
                    case 7:
                        //PLAY_SPINNER
                        d.goalProcess = 3;
                        d.goldReward = 5;
                        d.name = "Try the Luck Spinner " + d.goalProcess.ToString() + " times";
                        break;
                    case 8:
                        //OFFWALL
                        d.goalProcess = 1;
                        d.goldReward = 8;
                        d.name = "Complete an offer on the OfferWall";
                        break;

                    // Slot 9 is the COMPELETEALL bonus; its goal is one record of that type.
                    case 9:
                        d.goalProcess = 1;
                        d.cashReward = 2500;
                        d.goldReward = 4;
                        d.name = "Daily Task Rewards";
                        break;
                }
            }
        }



    }
}
