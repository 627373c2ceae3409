/*
 * Shows a timed online reward and lets the player collect it. Update polls CountdownTimer every
 * frame, enabling collection once the countdown ends and showing the remaining time, or zeros
 * while the player is below the unlock level. updateData fills the labels from CountdownTimer's
 * current resource and switches between the locked and reward views. OnCollect clones the gold and
 * cash icons and flies them along curved paths to the top bar over one second. It then credits the
 * reward, restarts the countdown and refreshes the panel, and a coroutine removes the clones and
 * refreshes the top bar after the flight.
 */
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
	GameObject flyingGold;
	GameObject flyingCash;
	public GameObject unlockWord;
	public GameObject rewardParent;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// canReward flips only on the false-to-true edge, so the collect button sprite changes
		// once per countdown; OnCollect sets it back to false and grays the button.
		if (!canReward && CountdownTimer.IsEnd ()) {
			canReward = true;
			collectBg.spriteName = "b1";
		}
		if (GameSetting.GetInstance ().playerConfiguration.GetLevel () < CountdownTimer.unlockLevel) {
			timeLabel.text = "00:00:00";
		} else {
			// Remaining seconds are formatted as a TimeSpan, e.g. 3725 seconds shows as 01:02:05.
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
		flyingGold = Instantiate (goldObject) as GameObject;
		flyingCash = Instantiate (cashObject) as GameObject;
		flyingGold.transform.parent = goldObject.transform.parent;
		flyingGold.transform.localScale = goldObject.transform.localScale;
		flyingGold.transform.localPosition = goldObject.transform.localPosition;
		flyingCash.transform.parent = cashObject.transform.parent;
		flyingCash.transform.localScale = cashObject.transform.localScale;
		flyingCash.transform.localPosition = cashObject.transform.localPosition;

		// The middle point mirrors the label's x across the icon's x and sits halfway in y, so the
		// icon first swings away from the label. E.g. icon x 0 and label x 1 give an arc x of -1.
		Vector3 cashArcPoint = new Vector3 (2 * flyingCash.transform.position.x - topBarLogic.cashLabel.transform.position.x, (flyingCash.transform.position.y + topBarLogic.cashLabel.transform.position.y) / 2, flyingCash.transform.position.z);
		Vector3[] cashPath = new Vector3[] {
			flyingCash.transform.position,
			cashArcPoint,
			new Vector3 (topBarLogic.cashLabel.transform.position.x, topBarLogic.cashLabel.transform.position.y, flyingCash.transform.position.z),
		};
		iTween.MoveTo (flyingCash, iTween.Hash ("path", cashPath, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f));

	
		Vector3 goldArcPoint = new Vector3 (2 * flyingGold.transform.position.x - topBarLogic.goldLabel.transform.position.x, (flyingGold.transform.position.y + topBarLogic.goldLabel.transform.position.y) / 2, flyingGold.transform.position.z);
		Vector3[] goldPath = new Vector3[] {
			flyingGold.transform.position,
			goldArcPoint,
			new Vector3 (topBarLogic.goldLabel.transform.position.x, topBarLogic.goldLabel.transform.position.y, flyingGold.transform.position.z),
		};
		iTween.MoveTo (flyingGold, iTween.Hash ("path", goldPath, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1.0f));

		ThirdPartUtil.CountlyEvent ("ONLINE_REWARD", "SETP",CountdownTimer.StepNum().ToString ());
		// The resource is read and credited before CountdownTimer.DoStart, and updateData runs
		// after the restart, so the labels show the timer state after the restart.
		Resource re = CountdownTimer.GetResource ();
		GameSetting.GetInstance ().addResource (re);
		canReward = false;
		collectBg.spriteName = "grayBtn";
		CountdownTimer.DoStart ();
		updateData ();
		// hasGold is captured now so the coroutine pulses the gold counter only when gold was
		// actually credited.
		StartCoroutine (addResource (re.gold > 0));
	}
	IEnumerator addResource (bool hasGold)
	{
		// The wait matches the 1.0 second tween time, so the clones are destroyed as they reach
		// the top bar.
		yield return new WaitForSeconds (1.0f);
		isAnimation = false;
		Destroy (flyingCash);
		Destroy (flyingGold);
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
	
	/// <summary>
	/// Refreshes the top bar and entry data before removing the panel, so they reflect any
	/// collected reward.
	/// </summary>
	public void OnClose ()
	{
		
		gameEntry.updateTopBar ();
		gameEntry.updateData ();
		Destroy (gameObject);
	}
}
