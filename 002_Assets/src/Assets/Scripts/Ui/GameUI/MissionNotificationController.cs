/*
 * Plays a list of notification strings one after another. Each string gets a clone of
 * originalObject shown by its MissionNotificationWord, and the coroutine waits for the returned
 * duration before the next one.
 */
using UnityEngine;
using System.Collections;

public class MissionNotificationController : MonoBehaviour {
	public GameObject originalObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowNotification(string[] ws){
		
		StartCoroutine(ShowNotificationDelay(ws));
	}

	IEnumerator ShowNotificationDelay(string[] ws){
		for(int i=0;i<ws.Length;i++){
			string word = ws[i];
			GameObject g = Instantiate(originalObject)as GameObject;
			g.SetActive(true);
			g.transform.parent = transform;
			g.transform.localPosition = new Vector3(0,0,0);
			// The scale is reset after parenting, because assigning transform.parent keeps the
			// world scale.
			g.transform.localScale = originalObject.transform.localScale;

			Debug.Log("ws:"+word);
			float time = g.GetComponent<MissionNotificationWord>().ShowNotification(word);
			yield return new WaitForSeconds(time);
		}

	}
}
