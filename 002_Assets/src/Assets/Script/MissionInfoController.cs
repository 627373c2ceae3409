/*
 * Shows one mission: UpdateUI fills the name, the type sprite and one star per difficulty point,
 * and must follow setting mission; OnStart sends the mission's index to PanelLogic as
 * OnStartStory. Escape closes it once tutorials are over.
 */
using UnityEngine;

public class MissionInfoController : MonoBehaviour
{
    public StaticMissionContent.Mission mission;
    public UILabel nameLabel;
    public UISprite typeSprite;
    public GameObject[] difficultyStars;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
        {
            OnClose();
        }
    }

    public void UpdateUI()
    {
        nameLabel.text = mission.missionName;
        typeSprite.spriteName = mission.type;
        for (int i = 0; i < difficultyStars.Length; i++)
        {
            difficultyStars[i].SetActive(i < mission.difficulty);
        }
    }

    public void OnStart()
    {
        // IndexOf matches by reference, so a mission not taken from that array gives -1.
        int index = System.Array.IndexOf(GameSetting.GetInstance().staticMissionContent.missions, mission);
        GameObject.Find("PanelLogic").SendMessage("OnStartStory", index);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
