/*
 * Shows one notification line. ShowNotification caches its components, centres the label, starts
 * the typewriter and schedules moveUp. Near the end, moveUp lifts the label 20 units, fades it
 * through updateColor and destroys it a second later.
 */
using UnityEngine;
using System.Collections;

public class MissionNotificationWord : MonoBehaviour {
	TypewriterEffect typewriteEffect;
	string word;
	UILabel label;
	LabelColorChanger labelColorChanger;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public float ShowNotification(string word){
		 label = GetComponent<UILabel>();
		 typewriteEffect = GetComponent<TypewriterEffect>();
		 labelColorChanger = GetComponent<LabelColorChanger>();


		this.word = word;
		label.text = word;
		// Label size times local scale gives the width in parent units, and shifting x by half of
		// it centres the text.
		float width = label.relativeSize.x*transform.localScale.x;
		
		Debug.Log("width:"+width);
		Vector3 localPosition = transform.localPosition;
		localPosition.x = -width/2;
		transform.localPosition = localPosition;	
		typewriteEffect.ShowText(word);
		// For example, 20 characters at 10 per second gives 3 s. The controller waits this long
		// before showing the next line.
		float timeDelta = (float)word.Length/(float)typewriteEffect.charsPerSecond+1;//extra 1 second to finish this notification

		StartCoroutine(moveUp(timeDelta));
		return timeDelta;
	}

	IEnumerator moveUp(float delta){
		Debug.Log("delta:"+delta);
		// Starts 0.2 s before the returned time, so the 0.5 s exit tweens overlap the next line.
		yield return new WaitForSeconds(delta-0.2f);
		iTween.MoveTo(gameObject,iTween.Hash("position",transform.localPosition+new Vector3(0,20,0),"time",0.5f,"islocal",true));
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"onupdate","updateColor","onupdatetarget",gameObject));
		Destroy(gameObject,1);
	}
	
	public void updateColor(float rate){
		labelColorChanger.color = new Color(1,1,1,rate);
	}
}
