/*
 * When the scene starts, it tops the player's pack up to one zombie attract item if none are held,
 * then switches on that tutorial in the SnipUIManager found by name and refreshes it.
 */
using UnityEngine;

public class EnableZombieAttractHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject uiManagerObject = GameObject.Find("SnipUIManager");
		if (uiManagerObject != null) {
			if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) <= 0) {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget,1);
			}
			SnipUIManager snip = uiManagerObject.GetComponent<SnipUIManager>();
			if (snip != null) {
				snip.showZombieAttractToturial = true;
				snip.updateData();
			}
		} else {
			Debug.Log("Not find SnipUIManager");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
