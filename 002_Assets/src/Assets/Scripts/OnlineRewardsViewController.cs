using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineRewardsViewController : MonoBehaviour
{
	public UILabel cashLabel;
	public UILabel goldLabel;
	public UILabel timeLabel;
	public GameObject goldObject;
	public GameEntry gameEntry;
	public UISprite collectBg;
	public GameObject cashObject;
	public TopBarLogic topBarLogic;
	bool canReward;
	bool isAnimation;
	GameObject fg;
	GameObject fc;
	public GameObject unlockWord;
	public GameObject rewardParent;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!canReward && CountdownTimer.IsEnd ()) {
			canReward = true;
			collectBg.spriteName = "b1";
		}
		if (GameSetting.GetInstance ().playerConfiguration.GetLevel () < CountdownTimer.unlockLevel) {
			timeLabel.text = "00:00:00";
		} else {
			timeLabel.text = System.TimeSpan.FromSeconds (CountdownTimer.GetTime ()).ToString ();
		}
	}

	public void updateData ()
	{
		Resource re = CountdownTimer.GetResource ();
		cashLabel.text = "*" + re.cash;
		goldLabel.text = "*" + re.gold;
		if (re.gold <= 0) {
			goldObject.SetActive (false);
		} else {
			goldObject.SetActive (true);
		}

		if (GameSetting.GetInstance ().playerConfiguration.GetLevel () < CountdownTimer.unlockLevel) {
			unlockWord.SetActive (true);
			rewardParent.SetActive (false);
		} else {
			unlockWord.SetActive (false);
			rewardParent.SetActive (true);
		}
	}

	public void OnCollect ()
	{
		if (!canReward) {
			return;
		}
		isAnimation = true;
		fg = Instantiate (goldObject) as GameObject;
		fc = Instantiate (cashObject) as GameObject;
		fg.transform.parent = goldObject.transform.parent;
		fg.transform.localScale = goldObject.transform.localScale;
		fg.transform.localPosition = goldObject.transform.localPosition;
		fc.transform.parent = cashObject.transform.parent;
		fc.transform.localScale = cashObject.transform.localScale;
		fc.transform.localPosition = cashObject.transform.localPosition;

		Vector3 vc1 = new Vector3 (2 * fc.transform.position.x - topBarLogic.cashLabel.transform.position.x, (fc.transform.position.y + topBarLogic.cashLabel.transform.position.y) / 2, fc.transform.position.z);
		Vector3[] vcs = new Vector3[] {
			fc.transform.position,
			vc1,
			new Vector3 (topBarLogic.cashLabel.transform.position.x, topBarLogic.cashLabel.transform.position.y, fc.transform.position.z),
		};
		iTween.MoveTo (fc, iTween.Hash ("path", vcs, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f));

	
		Vector3 vc2 = new Vector3 (2 * fg.transform.position.x - topBarLogic.goldLabel.transform.position.x, (fg.transform.position.y + topBarLogic.goldLabel.transform.position.y) / 2, fg.transform.position.z);
		Vector3[] vgs = new Vector3[] {
			fg.transform.position,
			vc2,
			new Vector3 (topBarLogic.goldLabel.transform.position.x, topBarLogic.goldLabel.transform.position.y, fg.transform.position.z),
		};
		iTween.MoveTo (fg, iTween.Hash ("path", vgs, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f));

		ThirdPartUtil.CountlyEvent ("ONLINE_REWARD", "SETP",CountdownTimer.StepNum().ToString ());
		Resource re = CountdownTimer.GetResource ();
		GameSetting.GetInstance ().addResource (re);
		canReward = false;
		collectBg.spriteName = "grayBtn";
		CountdownTimer.DoStart ();
		updateData ();
		StartCoroutine (addResource (re.gold > 0));
	}
	IEnumerator addResource (bool hasGold)
	{
		yield return new WaitForSeconds (1.0f);
		isAnimation = false;
		Destroy (fc);
		Destroy (fg);
		if (hasGold) {
			gameEntry.topBarGoldObject.GetComponent<TweenScale> ().enabled = true;
			gameEntry.topBarGoldObject.GetComponent<TweenScale> ().Reset ();
		}
		gameEntry.topBarCashObject.GetComponent<TweenScale> ().enabled = true;
		gameEntry.topBarCashObject.GetComponent<TweenScale> ().Reset ();
		topBarLogic.updateUserInfo ();
		gameEntry.updateTopBar ();
		gameEntry.updateData ();
	}
	
	public void OnClose ()
	{
		
		gameEntry.updateTopBar ();
		gameEntry.updateData ();
		Destroy (gameObject);
	}
}
