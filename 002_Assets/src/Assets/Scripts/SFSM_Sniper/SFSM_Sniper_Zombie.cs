/*
 * Runs a story mission as a list of states, each a set of event objects. Start wires the HUD and
 * waits for continueMission, which walks the states: show the front words, wait deltaTime, show
 * the after words, activate the events, and move on once every event is done; passing the last
 * state is success. KillAll stories also count down missionTime and fail at zero. Kills, shots and
 * cash are tallied here and written to GameSetting when the mission ends either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFSM_Sniper_Zombie : MonoBehaviour
{
	public enum StoryType { Normal, KillAll }
	public enum StoryEnemyType { Player, ZomibeAndHumen, Protect }

	[System.Serializable]
	public class State : SFSMState
	{
		public List<GameObject> eventList = new List<GameObject>();
	}

	public string missionType = "killAll";
	//Normal: the HUD counts kills of sumZombie; KillAll: every state must be cleared within missionTime
	public StoryType storyType;
	public StoryEnemyType storyEnemyType;
	public float missionTime = 120;
	public int sumZombie;
	public string[] newZombieTypes;
	public List<State> stateList = new List<State>();

	[HideInInspector] public int killZombieNum, headShotsNum, totalShotsNum, cashRewards, headshotCashRewards, exp;
	[HideInInspector] public float startTime;
	[HideInInspector] public StaticMissionContent.Mission mission;
	public bool isOver;
	[HideInInspector] public bool isSuccess;

	/// <summary>
	/// Starts at -1 so the first OnChangeNextState lands on state 0.
	/// </summary>
	private int stateIndex = -1;
	/// <summary>
	/// changing is true from the start of a state change until its events are activated, and
	/// OnEventDone ignores reports meanwhile.
	/// </summary>
	private bool started, changing;
	private int shownSecond = -1;
	private float lastKillTime = -10;
	private int killStreak;
	private PlayerPropsManager playerPropsManager;

	private SnipUIManager ui { get { return playerPropsManager.snipUIManager; } }

	void Start()
	{
		mission = LevelController.nextMission;
		playerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
		ui.setStoryType(storyType, storyEnemyType);
		ui.updateData();
		// With new zombie types the intro is shown, and the mission does not start until
		// continueMission is called.
		if (newZombieTypes != null && newZombieTypes.Length > 0)
			ui.ShowNewZombieTypeController(newZombieTypes);
		else
			continueMission();
	}

	public void continueMission()
	{
		if (started) return;
		started = true;
		startTime = Time.time;
		if (storyType == StoryType.Normal && sumZombie > 0) ui.OnUpdateKillNum(0, sumZombie);
		StartCoroutine(OnChangeNextState());
	}

	void Update()
	{
		if (!started || isOver || storyType != StoryType.KillAll) return;
		float rest = missionTime - (Time.time - startTime);
		// Updates the HUD only when the rounded-up second changes: 120 s with 0.3 s gone leaves
		// 119.7, shown as 120 until rest drops to 119.
		if (Mathf.CeilToInt(rest) != shownSecond)
		{
			shownSecond = Mathf.CeilToInt(rest);
			ui.OnUpdateTime(rest);
		}
		if (rest <= 0) OnMissionFailed();
	}

	IEnumerator OnChangeNextState()
	{
		changing = true;
		stateIndex++;
		if (stateIndex >= stateList.Count)
		{
			OnMissionSuccess();
			yield break;
		}
		State state = stateList[stateIndex];
		if (state.missionFrontWords != null && state.missionFrontWords.Count > 0) ui.showMissionWords(state.missionFrontWords.ToArray());
		yield return new WaitForSeconds((float)state.deltaTime);
		// The mission may end during the wait; then no events of this state start.
		if (isOver) yield break;
		if (state.missionAfterWords != null && state.missionAfterWords.Count > 0) ui.showMissionWords(state.missionAfterWords.ToArray());
		changing = false;
		foreach (GameObject go in state.eventList)
		{
			go.SetActive(true);
			SZEvent ev = go.GetComponent<SZEvent>();
			ev.mission = mission;
			ev.OnEventDone = OnEventDone;
			ev.activeSZEvent();
		}
		if (state.eventList.Count == 0) StartCoroutine(OnChangeNextState());
	}

	public void OnEventDone(SZEvent ev)
	{
		if (isOver || changing || !stateList[stateIndex].eventList.Contains(ev.gameObject)) return;
		// Destroyed event objects count as done; any unfinished one keeps the state running.
		foreach (GameObject go in stateList[stateIndex].eventList)
			if (go != null && !go.GetComponent<SZEvent>().isDone) return;
		StartCoroutine(OnChangeNextState());
	}

	public void addKills(int sexp)
	{
		killZombieNum++;
		exp += sexp;
		if (storyType == StoryType.Normal && sumZombie > 0) ui.OnUpdateKillNum(Mathf.Min(killZombieNum, sumZombie), sumZombie);
		// A kill within 5 seconds of the last one extends the streak: kills at 10, 13 and 17 s
		// give 1, 2, 3, and one at 23 s resets it to 1.
		killStreak = Time.time - lastKillTime < 5f ? killStreak + 1 : 1;
		lastKillTime = Time.time;
		if (killStreak > 1) ui.OnUpdateKillStreak(killStreak);
		// Every tenth kill of a streak pays cash equal to the streak: 10 at the 10th, 20 at the
		// 20th.
		if (killStreak % 10 == 0) addCash(killStreak);
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
	}

	public void addHeadShot(int cash)
	{
		if (cash < 0) cash = 0;
		headShotsNum++;
		headshotCashRewards += cash;
		GameSetting.GetInstance().addCash(cash);
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}

	public void addShot()
	{
		totalShotsNum++;
	}

	//zombies send gold * goldRate, a float
	public void addCash(float cash)
	{
		// Truncated toward zero, so 7.9 adds 7 both to this tally and to GameSetting.
		cashRewards += (int)cash;
		GameSetting.GetInstance().addCash((int)cash);
	}

	public void OnMissionSuccess()
	{
		if (isOver) return;
		isOver = isSuccess = true;
		GameSetting setting = GameSetting.GetInstance();
		setting.playerConfiguration.killZombieCount += killZombieNum;
		setting.playerConfiguration.shootHeadCount += headShotsNum;
		// Experience is added only on success; a failed mission keeps the kill and headshot counts
		// but drops the experience.
		setting.playerConfiguration.experience += exp;
		setting.failTimes = 0;
		if (mission != null) setting.completeMission(mission);
		else setting.save();
		playerPropsManager.ShowSuccessEffect();
		StartCoroutine(ShowScore(3.5f));
	}

	public void OnMissionFailed()
	{
		if (isOver) return;
		isOver = true;
		GameSetting setting = GameSetting.GetInstance();
		setting.playerConfiguration.killZombieCount += killZombieNum;
		setting.playerConfiguration.shootHeadCount += headShotsNum;
		setting.failTimes++;
		setting.save();
		playerPropsManager.ShowFailEffect();
		StartCoroutine(BackToMap(3.5f));
	}

	IEnumerator ShowScore(float delay)
	{
		yield return new WaitForSeconds(delay);
		playerPropsManager.OnGameExit();
		// Assigned before activation so the view has this story's tallies when it turns on.
		playerPropsManager.scoreViewController.mSFSM_Sniper_Zombie = this;
		playerPropsManager.scoreViewController.gameObject.SetActive(true);
	}

	IEnumerator BackToMap(float delay)
	{
		yield return new WaitForSeconds(delay);
		playerPropsManager.OnGameExit();
		LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
	}
}
