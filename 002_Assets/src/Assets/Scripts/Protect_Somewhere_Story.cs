/*
 * Times a protect mission. A coroutine declares success after successTime seconds, while OnNpcDie
 * declares failure and cancels that coroutine. Either outcome shows a centered text through OnGUI
 * and reloads scene 0 three seconds later. OnProtectAttack passes an attack's damage to the NpcAI
 * on its target.
 */
using UnityEngine;
using System.Collections;

public class Protect_Somewhere_Story : MonoBehaviour 
{
	enum StoryState 
	{
		Playing,
		Failed,
		Success,
	}
	
	StoryState state = StoryState.Playing;
	public float successTime = 60;
	
	// Use this for initialization
	void Start ()
	{
		// The coroutine is started by name so that StopCoroutine("get_success") in OnNpcDie can
		// cancel it.
		StartCoroutine("get_success");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnProtectAttack(AIBehaviors_AttackData attackData)
	{
		Debug.Log("OnProtectAttack"+attackData.damage);
		NpcAI npcai = attackData.target.GetComponent<NpcAI>();
		npcai.OnAttack(attackData.damage);
	}
	
	public void OnNpcDie() 
	{
		Debug.Log("OnNpcDie");
		state = StoryState.Failed;		
		StartCoroutine(returnToMainPanel());
		StopCoroutine("get_success");
	}
	
	IEnumerator returnToMainPanel() 
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel(0);
	}
	
	void OnGUI()
	{
		if (state == StoryState.Failed)
		{
			GUI.TextField(new Rect(Screen.width/2-100, Screen.height/2-50,200,100), "YOU LOSS");
		}
		else if (state == StoryState.Success) 
		{
			GUI.TextField(new Rect(Screen.width/2-100, Screen.height/2-50,200,100), "YOU WIN");
		}
		
	}
	
	IEnumerator get_success()
	{
		
		yield return new WaitForSeconds(successTime);
		state = StoryState.Success;
		StartCoroutine(returnToMainPanel());
		yield return null;
	}

}
