/*
 * Shows one daily task row: its name, a cash or gold reward, and either progress text or a button.
 * Start subscribes `updateListener` to the task controller's `taskListener`, and OnDestroy removes
 * it; each notification refreshes this row and the panel's summary. `Collect` claims the reward
 * and sends a copy of the reward icon flying to the matching top-bar counter. After one second,
 * `addResource` removes the copy and pulses that counter.
 */
using UnityEngine;
using System.Collections;

public class DailyTaskCell : MonoBehaviour
{
    public UILabel name;
    public UISprite rewardSprite;
    public UILabel rewardLabel;
    public GameObject btn;
    public UILabel btnLabel;
    public UILabel process;

    public PlayerConfiguration.DailyTask task;
    public int index;

    public DailyTaskViewController dailyTaskViewController;

    public GameObject rewardObject;

    /// <summary>
    /// Set by `updateData`; `Collect` reads it to choose the flight target, so `updateData` must
    /// run before `Collect`.
    /// </summary>
    private bool isGold;

    /// <summary>
    /// Holds the newest flying copy; `addResource` destroys whatever this field refers to when its
    /// delay ends.
    /// </summary>
    private GameObject fly;
    // Use this for initialization
    void Start()
    {
        GameSetting.GetInstance().dailyTaskController.taskListener += updateListener;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void updateListener()
    {
        updateData();
        dailyTaskViewController.updateAllTask();
    }

    public void updateData()
    {
        // `index` is zero-based but shown one-based, so index 0 reads "1.".
        name.text = string.Empty + (index + 1) + "." + task.name;

        // A positive `cashReward` shows cash; otherwise the gold reward is shown, so a task with
        // both shows only cash.
        if (task.cashReward > 0)
        {
            rewardSprite.spriteName = "cash";
            rewardSprite.MakePixelPerfect();
            rewardLabel.text = "*" + task.cashReward;

            isGold = false;
        }
        else
        {
            rewardSprite.spriteName = "gold";
            rewardSprite.MakePixelPerfect();
            rewardLabel.text = "*" + task.goldReward;

            isGold = true;
        }

        // There are three states: completed but unclaimed shows a COLLECT button, collected shows
        // "Completed", and anything else shows progress such as "2/5".
        if (GameSetting.GetInstance().dailyTaskController.isTaskCompleted(task) && !task.isCollected)
        {
            process.gameObject.SetActive(false);
            btn.SetActive(true);

            btnLabel.text = "COLLECT";
        }
        else if (task.isCollected)
        {
            process.gameObject.SetActive(true);
            btn.SetActive(false);

            process.text = "Completed";
        }
        else
        {
            process.gameObject.SetActive(true);
            btn.SetActive(false);

            process.text = string.Empty + task.process + "/" + task.goalProcess;

            // A reference comparison with `dailyTasks[8]`: that task swaps its progress text for a
            // GO button, which `Collect` answers by opening the offer wall.
            if (task == GameSetting.GetInstance().playerConfiguration.dailyTasks[8])
            {
                process.gameObject.SetActive(false);
                btn.SetActive(true);

                btnLabel.text = "GO";
            }
        }
        
    }

    public void Collect()
    {
        if (GameSetting.GetInstance().dailyTaskController.isTaskCompleted(task) && !task.isCollected)
        {
            GameSetting.GetInstance().dailyTaskController.getReward(task);

            // The copy gets the original icon's parent, scale and local position, so it starts
            // exactly on top of it.
            fly = Instantiate(rewardObject) as GameObject;
            fly.transform.parent = rewardObject.transform.parent;
            fly.transform.localScale = rewardObject.transform.localScale;
            fly.transform.localPosition = rewardObject.transform.localPosition;

            Vector3 flyTarget;
            if (isGold)
            {
                // The target uses the label's x and y but keeps the copy's own z.
                flyTarget = new Vector3(dailyTaskViewController.gameEntry.topBarLogic.goldLabel.transform.position.x, 
                                    dailyTaskViewController.gameEntry.topBarLogic.goldLabel.transform.position.y, 
                                    fly.transform.position.z);
            }
            else
            {
                flyTarget = new Vector3(dailyTaskViewController.gameEntry.topBarLogic.cashLabel.transform.position.x,
                                    dailyTaskViewController.gameEntry.topBarLogic.cashLabel.transform.position.y,
                                    fly.transform.position.z);
            }

            // The move runs in world space over one second, the same time `addResource` waits
            // before removing the copy.
            iTween.MoveTo(fly, iTween.Hash("position", flyTarget, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));


            StartCoroutine(addResource(isGold));
        }
        else if (task == GameSetting.GetInstance().playerConfiguration.dailyTasks[8])
        {
            ThirdPartUtil.ShowOfferWall();

            ThirdPartUtil.CountlyEvent("OFFERWALL_CLICK_DAILY_TASK", "TYPE", GameSetting.GetInstance().playerConfiguration.isRMBPlayer ? "PAID_USER" : "UNPAID_USER");
        }

        // The row and summary are refreshed after either branch, so a claimed task drops its
        // button at once.
        updateData();
        dailyTaskViewController.updateAllTask();
    }

    public IEnumerator addResource(bool hasGold)
    {
        yield return new WaitForSeconds(1);

        Destroy(fly);

        if (hasGold)
        {
            // Enabling the `TweenScale` and calling `Reset` replays the counter's scale pulse from
            // the start.
            dailyTaskViewController.gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true;
            dailyTaskViewController.gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
        }
        else
        {
            dailyTaskViewController.gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true;
            dailyTaskViewController.gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();
        }

        // The top bar is refreshed only after the delay, so the number changes as the icon
        // arrives.
        dailyTaskViewController.gameEntry.updateTopBar();
    }

    void OnDestroy()
    {
        GameSetting.GetInstance().dailyTaskController.taskListener -= updateListener;
    }
}
