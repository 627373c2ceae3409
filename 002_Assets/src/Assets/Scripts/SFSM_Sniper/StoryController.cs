/*
 * Chooses which of the scene's stories runs for LevelController.nextMission, activates only that
 * one, and forwards player and NPC deaths, headshots and the close button to it. Also sets the
 * player's enemy tag and the glove's cash multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryController : MonoBehaviour, IStoryController
{
	public SFSM_Sniper_Zombie[] stories;
	private SFSM_Sniper_Zombie story;
	private bool chosen;
	private PlayerPropsManager playerPropsManager;

	public GameObject currentStoryGameObject { get { return Story() != null ? story.gameObject : null; } }
	public bool isOver { get { return Story() != null && story.isOver; } }
	public bool isProtectMode { get { return Story() != null && story.storyEnemyType == SFSM_Sniper_Zombie.StoryEnemyType.Protect; } }

	//the first story written for the mission's type, by difficulty; the first story when no mission was chosen
	SFSM_Sniper_Zombie Story()
	{
		// chosen stays false while stories is empty, so the choice is retried on each call.
		if (!chosen && stories != null && stories.Length > 0)
		{
			chosen = true;
			StaticMissionContent.Mission mission = LevelController.nextMission;
			List<SFSM_Sniper_Zombie> fit = new List<SFSM_Sniper_Zombie>();
			foreach (SFSM_Sniper_Zombie s in stories)
				if (mission != null && s.missionType == mission.type) fit.Add(s);
			// Fitting stories are cycled by difficulty: three of them and difficulty 5 give index
			// (5 - 1) % 3 = 1, the second; difficulty must be 1 or more.
			story = fit.Count > 0 ? fit[(mission.difficulty - 1) % fit.Count] : stories[0];
			foreach (SFSM_Sniper_Zombie s in stories)
				s.gameObject.SetActive(s == story);
		}
		return story;
	}

	void Start()
	{
		Story();
		playerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
		ProtectTarget npc = FindObjectOfType(typeof(ProtectTarget)) as ProtectTarget;
		// In protect mode with a ProtectTarget present, the enemy tag becomes that target's tag;
		// otherwise it is Player.
		playerPropsManager.enemyTag = isProtectMode && npc != null ? npc.tag : "Player";
	}

	public void continueMission()
	{
		Story().continueMission();
	}

	public void OnPlayerDie()
	{
		if (isOver) return;
		GameSetting.GetInstance().playerConfiguration.deaths++;
		story.OnMissionFailed();
	}

	public void OnNPCDie()
	{
		if (!isOver) story.OnMissionFailed();
	}

	public void OnNPCUpdateHp(float rate)
	{
	}

	//the score screen's close button
	public void OnClose()
	{
		if (isOver)
		{
			// Time.timeScale is global and survives scene loads, so it is restored before leaving.
			Time.timeScale = 1;
			LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
		}
	}

	public void addHeadShot(int gold)
	{
		playerPropsManager.snipUIManager.ShowHeadShot(gold);
		Story().addHeadShot(gold);
	}

	//the equipped glove raises the cash a kill pays
	public float goldRate()
	{
		GameSetting setting = GameSetting.GetInstance();
		WeaponConfiguration.Glove glove = setting.gloveWithId(setting.playerConfiguration.glove.itemId);
		// An increaseCash of 0.2 gives 1.2; without a matching glove the rate is 1.
		return glove != null ? 1 + (float)glove.increaseCash : 1;
	}
}
