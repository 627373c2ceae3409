/*
 * Popup shown when the player lacks currency. updateData shows the amount from resource,
 * preferring gold over cash. OnConfirm records the bank source and asks pushNotificationObject to
 * open the matching bank page, then closes the popup. The popup plays its clip on Start.
 */
using UnityEngine;

public class LuckOfMoneyController : MonoBehaviour {
	public GameObject pushNotificationObject;
	public AudioClip clip;
	public Resource resource;
	public UISprite cashSign;
	public UILabel word;
	public UILabel numLabel;
	// Use this for initialization
	void Start () {
		NGUITools.PlaySound(clip, 1, 1);
	}

	public void updateData(){

		// Any positive gold selects gold; otherwise cash is shown, even when cash is zero.
		if (resource.gold>0) {
			numLabel.text = resource.gold.ToString();
			cashSign.spriteName = "gold";
			word.text = "You don't have enough gold!";
		}else{
			numLabel.text = resource.cash.ToString();
			cashSign.spriteName = "cash";
			word.text = "You don't have enough game cash!";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver) {
			OnClose();
		}
	}

	public void OnConfirm(){
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.LUCKOFMONEY;
		
		// Uses the same test as updateData, so the bank page matches the currency on screen.
		if (resource.gold>0) {
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoney");	
		}else{
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoneyCash");	
		}
		
		Destroy(gameObject);
	}

	public void OnClose(){
		Destroy(gameObject);
	}

	public void OnFreeGold(){
        // Exceptions from the offer wall or the analytics event are only logged, and OnClose still
        // runs.
        try {
            Debug.Log("saveMoment");
            ThirdPartUtil.ShowOfferWall();
			ThirdPartUtil.CountlyEvent("OFFERWALL_CLICK_LACK","TYPE",
				GameSetting.GetInstance().playerConfiguration.isRMBPlayer?"PAID_USER":"UNPAID_USER");
        } catch (System.Exception ex) {
            Debug.Log(ex);
        }
        OnClose();
	}
}
