using UnityEngine;
using System.Collections;

public class DailyTaskViewController : MonoBehaviour {

    public GameEntry gameEntry;

    public GameObject cell;
    public Transform cellParent;

    public UILabel finishAllTaskLabel;

    public UISprite rewardBtnBg;

    private bool canCollectAll;

    public GameObject goldObject;
    public GameObject cashObject;

    private GameObject fg;
    private GameObject fc;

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

        if (tasks.Length != 4)
        {
            Destroy(gameObject);
            return;
        }

        int finishTask = 0;

        foreach (Transform child in cellParent)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject cellTrans = Instantiate(cell) as GameObject;

            cellTrans.transform.parent = cellParent;

            cellTrans.transform.localPosition = new Vector3(0, 0, 0);
            cellTrans.transform.localScale = new Vector3(1, 1, 1);

            cellTrans.GetComponent<DailyTaskCell>().index = i;
            cellTrans.GetComponent<DailyTaskCell>().task = tasks[i];
            cellTrans.GetComponent<DailyTaskCell>().dailyTaskViewController = this;


            cellTrans.GetComponent<DailyTaskCell>().updateData();

            if (GameSetting.GetInstance().dailyTaskController.isTaskCompleted(tasks[i]))
            {
                finishTask++;
            }
        }

        cellParent.GetComponent<UIGrid>().Reposition();

        finishAllTaskLabel.text = "Finish all tasks " + finishTask + "/3";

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
            tasks[3].process = tasks[3].goalProcess;
            GameSetting.GetInstance().dailyTaskController.getReward(tasks[3]);

            fg = Instantiate(goldObject) as GameObject;
            fc = Instantiate(cashObject) as GameObject;
            fg.transform.parent = goldObject.transform.parent;
            fg.transform.localScale = goldObject.transform.localScale;
            fg.transform.localPosition = goldObject.transform.localPosition;
            fc.transform.parent = cashObject.transform.parent;
            fc.transform.localScale = cashObject.transform.localScale;
            fc.transform.localPosition = cashObject.transform.localPosition;

            Vector3 cashCenter = new Vector3(2 * fc.transform.position.x - gameEntry.topBarLogic.cashLabel.transform.position.x,
                                            (fc.transform.position.y + gameEntry.topBarLogic.cashLabel.transform.position.y)/2,
                                            fc.transform.position.z);

            Vector3[] cashs = new Vector3[3];
            cashs[0] = fc.transform.position;
            cashs[1] = cashCenter;
            cashs[2] = new Vector3(gameEntry.topBarLogic.cashLabel.transform.position.x,
                                    gameEntry.topBarLogic.cashLabel.transform.position.y,
                                    fc.transform.position.z);

            iTween.MoveTo(fc, iTween.Hash("path", cashs, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));

            Vector3 goldCenter = new Vector3(2 * fg.transform.position.x - gameEntry.topBarLogic.goldLabel.transform.position.x,
                                            (fg.transform.position.y + gameEntry.topBarLogic.goldLabel.transform.position.y) / 2,
                                            fg.transform.position.z);

            Vector3[] golds = new Vector3[3];
            golds[0] = fg.transform.position;
            golds[1] = goldCenter;
            golds[2] = new Vector3(gameEntry.topBarLogic.goldLabel.transform.position.x,
                                    gameEntry.topBarLogic.goldLabel.transform.position.y,
                                    fg.transform.position.z);

            iTween.MoveTo(fg, iTween.Hash("path", golds, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));

            StartCoroutine(addResource(true));

            updateAllTask();
        }
    }

    public IEnumerator addResource(bool hasGold)
    {
        yield return new WaitForSeconds(1);

        Destroy(fc);
        Destroy(fg);

        if (hasGold)
        {
            gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true;
            gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
        }

        gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true;
        gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();

        gameEntry.updateTopBar();
        gameEntry.updateData();
    }

    public void OnClose()
    {
        gameEntry.updateData();
        gameEntry.updateTopBar();
        Destroy(gameObject);
    }
}
