/*
 * Top bar that shows gold and cash from the player's resource at Start; back navigation goes
 * through LevelController until showLoading turns it off, and updateUserInfo is virtual so
 * subclasses can add labels.
 */
using UnityEngine;

public class TopBarLogic : MonoBehaviour
{
	public UILabel goldLabel;
	public UILabel cashLabel;
	public GameObject loadingObject;
	public bool goBack = true;

	void Start()
	{
		updateUserInfo();
	}

	public virtual void updateUserInfo()
	{
		Resource r = GameSetting.GetInstance().playerConfiguration.resource;
		goldLabel.text = r.gold.ToString();
		cashLabel.text = r.cash.ToString();
	}

	public void showLoading()
	{
		loadingObject.SetActive(true);
		// Within this class nothing sets goBack to true again.
		goBack = false;
	}

	public bool canGoBack()
	{
		return goBack;
	}

	public void OnBack()
	{
		if (goBack)
		{
			LevelController.GetInstance().backLastLevel();
		}
	}

	public void OnFreeGold()
	{
		ThirdPartUtil.ShowOfferWall();
	}

	public float GetExperienceRate()
	{
		return GameSetting.GetInstance().playerConfiguration.GetLevelRate();
	}
}
