/*
 * Builds the daily task panel: three rows from the first three of today's tasks, plus a bonus for
 * finishing all three, held as the fourth task. `updateData` rebuilds the rows, and
 * `updateAllTask` only recounts and restyles the bonus button; rows call it after they change.
 * `OnReward` claims the bonus and sends gold and cash copies along curved paths to the top bar.
 * After one second, `addResource` removes the copies and refreshes the game entry. `OnClose`
 * refreshes the entry and removes the panel.
 */
using UnityEngine;
using System.Collections;

public class DailyTaskViewController : MonoBehaviour {

    public GameEntry gameEntry;

    public GameObject cell;
    public Transform cellParent;

    public UILabel finishAllTaskLabel;

    public UISprite rewardBtnBg;

    /// <summary>
    /// Set by `updateData` and `updateAllTask`; `OnReward` does nothing while it is false.
    /// </summary>
    private bool canCollectAll;

    public GameObject goldObject;
    public GameObject cashObject;

    private GameObject flyGold;
    private GameObject flyCash;

    private bool isAnimation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateData()
    {
        PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();

        // The rest of the code indexes `tasks[0]` to `tasks[3]`, so any count other than four
        // removes the panel instead.
        if (tasks.Length != 4)
        {
            Destroy(gameObject);
            return;
        }

        int finishTask = 0;

        // Rows from an earlier build are removed before new ones are made.
        foreach (Transform child in cellParent)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject cellObject = Instantiate(cell) as GameObject;

            cellObject.transform.parent = cellParent;

            // Each row starts at the local origin; `UIGrid.Reposition` below lays them out.
            cellObject.transform.localPosition = new Vector3(0, 0, 0);
            cellObject.transform.localScale = new Vector3(1, 1, 1);

            // `index`, `task` and the back-reference must be set before the cell's `updateData`,
            // which reads all three.
            cellObject.GetComponent<DailyTaskCell>().index = i;
            cellObject.GetComponent<DailyTaskCell>().task = tasks[i];
            cellObject.GetComponent<DailyTaskCell>().dailyTaskViewController = this;


            cellObject.GetComponent<DailyTaskCell>().updateData();

            if (GameSetting.GetInstance().dailyTaskController.isTaskCompleted(tasks[i]))
            {
                finishTask++;
            }
        }

        cellParent.GetComponent<UIGrid>().Reposition();

        // For example, two finished tasks read "Finish all tasks 2/3".
        finishAllTaskLabel.text = "Finish all tasks " + finishTask + "/3";

        // The button uses the "b1" sprite and accepts a claim only when all three are done and the
        // bonus is not yet collected; otherwise it is gray and inactive.
        if(finishTask == 3 && !tasks[3].isCollected)
        {
            rewardBtnBg.spriteName = "b1";
            canCollectAll = true;
        }
        else
        {
            rewardBtnBg.spriteName = "grayBtn";
            canCollectAll = false;
        }
    }

    /// <summary>
    /// Uses the same count and button logic as `updateData` but keeps the existing rows.
    /// </summary>
    public void updateAllTask()
    {
        PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();

        int finishTask = 0;
        for (int i = 0; i < 3; i++)
        {

            if (GameSetting.GetInstance().dailyTaskController.isTaskCompleted(tasks[i]))
            {
                finishTask++;
            }
        }

        finishAllTaskLabel.text = "Finish all tasks " + finishTask + "/3";

        if (finishTask == 3 && !tasks[3].isCollected)
        {
            rewardBtnBg.spriteName = "b1";
            canCollectAll = true;
        }
        else
        {
            rewardBtnBg.spriteName = "grayBtn";
            canCollectAll = false;
        }
    }

    public void OnReward()
    {
        if(canCollectAll)
        {
            PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();
            // The bonus task's progress is filled to its goal before the reward is claimed through
            // the controller.
            tasks[3].process = tasks[3].goalProcess;
            GameSetting.GetInstance().dailyTaskController.getReward(tasks[3]);

            flyGold = Instantiate(goldObject) as GameObject;
            flyCash = Instantiate(cashObject) as GameObject;
            flyGold.transform.parent = goldObject.transform.parent;
            flyGold.transform.localScale = goldObject.transform.localScale;
            flyGold.transform.localPosition = goldObject.transform.localPosition;
            flyCash.transform.parent = cashObject.transform.parent;
            flyCash.transform.localScale = cashObject.transform.localScale;
            flyCash.transform.localPosition = cashObject.transform.localPosition;

            // The control point mirrors the label's x across the icon's x and takes the midpoint
            // of their y values, so the path bows away before arriving. For example, an icon at
            // (0,0) and a label at (2,4) give (-2,2), and the path runs (0,0) → (-2,2) → (2,4).
            Vector3 cashCenter = new Vector3(2 * flyCash.transform.position.x - gameEntry.topBarLogic.cashLabel.transform.position.x,
                                            (flyCash.transform.position.y + gameEntry.topBarLogic.cashLabel.transform.position.y)/2,
                                            flyCash.transform.position.z);

            Vector3[] cashPath = new Vector3[3];
            cashPath[0] = flyCash.transform.position;
            cashPath[1] = cashCenter;
            cashPath[2] = new Vector3(gameEntry.topBarLogic.cashLabel.transform.position.x,
                                    gameEntry.topBarLogic.cashLabel.transform.position.y,
                                    flyCash.transform.position.z);

            // Both copies travel in world space over one second, matching the delay in
            // `addResource`.
            iTween.MoveTo(flyCash, iTween.Hash("path", cashPath, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));

            Vector3 goldCenter = new Vector3(2 * flyGold.transform.position.x - gameEntry.topBarLogic.goldLabel.transform.position.x,
                                            (flyGold.transform.position.y + gameEntry.topBarLogic.goldLabel.transform.position.y) / 2,
                                            flyGold.transform.position.z);

            Vector3[] goldPath = new Vector3[3];
            goldPath[0] = flyGold.transform.position;
            goldPath[1] = goldCenter;
            goldPath[2] = new Vector3(gameEntry.topBarLogic.goldLabel.transform.position.x,
                                    gameEntry.topBarLogic.goldLabel.transform.position.y,
                                    flyGold.transform.position.z);

            iTween.MoveTo(flyGold, iTween.Hash("path", goldPath, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));

            // Passing true makes `addResource` pulse the gold counter as well as the cash counter.
            StartCoroutine(addResource(true));

            // Recounts and restyles the bonus button from the updated task state.
            updateAllTask();
        }
    }

    public IEnumerator addResource(bool hasGold)
    {
        yield return new WaitForSeconds(1);

        // Both copies are removed once their one-second flight ends.
        Destroy(flyCash);
        Destroy(flyGold);

        if (hasGold)
        {
            gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true;
            gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
        }

        // The cash pulse runs in every case; only the gold pulse depends on `hasGold`.
        gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true;
        gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();

        gameEntry.updateTopBar();
        gameEntry.updateData();
    }

    /// <summary>
    /// Refreshes the entry screen's data and top bar before removing this panel.
    /// </summary>
    public void OnClose()
    {
        gameEntry.updateData();
        gameEntry.updateTopBar();
        Destroy(gameObject);
    }
}
