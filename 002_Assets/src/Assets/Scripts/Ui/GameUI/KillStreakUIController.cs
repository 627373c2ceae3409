/*
 * Shows a kill-streak count. ShowKillStreak sets the number and restarts the fade-in and scale-up
 * tweens on the number and word objects. The word's scale tween then calls OnComplete, which holds
 * for a second, fades both out and calls reset to hide them and shrink them back to 0.2 scale.
 * Every tenth streak also spawns a flying gold clone. The inspector flags debug and resetDebug
 * trigger the same paths from Update.
 */
using UnityEngine;
using System.Collections;

public class KillStreakUIController : MonoBehaviour {
	public GameObject num;
	public GameObject word;
	public GameObject gold;
	public bool debug;
	public bool resetDebug;
	public int streakNum;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (debug){
			ShowKillStreak(streakNum);
			debug = false;
		}
		if (resetDebug) {
			reset();
			resetDebug = false;
		}
	}
	

	public void ShowKillStreak(int streakNum){
		if (streakNum<=0) {
			return;
		}
		this.streakNum = streakNum;
		num.SetActive(true);
		word.SetActive(true);
		num.transform.GetChild(0).GetComponent<UILabel>().text = streakNum.ToString();
		// Tween components still attached are destroyed first, so a streak shown during a running
		// animation starts with only the new tweens. Failures are logged and the method carries
		// on.
		try{
			DestroyImmediate(num.GetComponent<iTween>());
			DestroyImmediate(word.GetComponent<iTween>());
			DestroyImmediate(num.GetComponent<TweenAlpha>());
			DestroyImmediate(word.GetComponent<TweenAlpha>());
		}catch(System.Exception ex){
			Debug.LogError(ex);
		}
		TweenAlpha.Begin(num,0.3f,1);
		TweenAlpha.Begin(word,0.3f,1);
		iTween.ScaleTo(num,iTween.Hash("scale",new Vector3(1,1,1),"time",0.2f,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo(word,iTween.Hash("scale",new Vector3(1,1,1),"time",0.2f,"easetype",iTween.EaseType.linear,"delay",0.02f,
		"oncomplete","OnComplete","oncompletetarget",this.gameObject));

		// Streaks 10 and 20 spawn gold; a streak of 15 does not.
		if (streakNum>0 && streakNum%10 ==0) {
			GameObject g = Instantiate(gold) as GameObject;
			g.gameObject.SetActive(true);
			g.transform.parent = transform;
			g.transform.localPosition = new Vector3(107,-24,0);
			g.transform.localScale = new Vector3(1,1,1);
			g.GetComponent<FlyingGoldController>().startAnim(streakNum,1.5f);
		}
	}

	public void reset(){
		num.SetActive(false);
		word.SetActive(false);
		num.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
		word.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
	}

	public void OnComplete(){
		DestroyImmediate(num.GetComponent<TweenAlpha>());
		DestroyImmediate(word.GetComponent<TweenAlpha>());

		// Cancels a resetDelay left pending by an earlier streak, so that it cannot hide or fade
		// this one.
		StopAllCoroutines();
		StartCoroutine("resetDelay",1f);
	}

	IEnumerator resetDelay(){
		yield return new WaitForSeconds(1);
		TweenAlpha.Begin(num,1,0);
		TweenAlpha.Begin(word,1,0);
		yield return new WaitForSeconds(1);
		reset();
	}
}
