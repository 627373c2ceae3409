/*
 * A rating prompt. Closing increments rateShowIndex, while rating opens the store listing and sets
 * hasRated. Both actions save settings and then destroy the prompt.
 */
using UnityEngine;
public class RateController : MonoBehaviour
{

	public RateController ()
	{
		
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClose ()
	{
		GameSetting.GetInstance ().playerConfiguration.rateShowIndex++;
		GameSetting.GetInstance ().save ();
		Destroy (gameObject);
	}

	public void OnRate ()
	{
		Application.OpenURL ("market://details?id=com.lantevan.sniperzombie");
		GameSetting.GetInstance ().playerConfiguration.hasRated = true;
		GameSetting.GetInstance ().save ();
		Destroy (gameObject);
	}
}
