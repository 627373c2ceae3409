using UnityEngine;
using System.Collections;

public class MissionWarningWord : MonoBehaviour {
	public UILabel label;
	public UISprite warningSprite;
	// Use this for initialization
	void Start () {
		StartCoroutine(dismiss());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the warning 2.6s after it starts.
	/// </summary>
	IEnumerator dismiss(){
		yield return new WaitForSeconds(2.6f);
		Destroy(gameObject);
	}

	public void SetWord(string word){
		label.text = word;
	}
}
