/*
 * Sizes a two-segment bar every frame from rate1 and rate2, taken as fractions of the background
 * width minus 2. bar1 shows rate1. bar2 sits at bar1's end and shows the extra up to rate2, but
 * only when rate2 is above rate1.
 */
using UnityEngine;


public class WeaponUIProcessV2 : MonoBehaviour
{

	public UISprite bar1;
	
	public UISprite bar2;
	
	public UISprite barBg;
	
	public float rate1;
	public float rate2;
	
	public bool shaking;
	// Use this for initialization
	void Start ()
	{
		updateDataWithNoAnimation();
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateDataWithNoAnimation();
	}
	
	public void initRate(float rate1,float rate2){
		this.rate1 = rate1;
		this.rate2 = rate2;
		updateDataWithNoAnimation();
	}
	
	public void updateDataWithNoAnimation(){
		bar1.transform.localScale = new Vector3((barBg.transform.localScale.x - 2)* rate1,8,0);
		// Example: a background 202 wide with rate1 0.5 and rate2 0.7 gives bar1 100 wide and bar2
		// at x 100, 48 wide (40 plus 8).
		if(rate2 > 0 && rate2>rate1){
			bar2.transform.localPosition = new Vector3(bar1.transform.localScale.x,0,0);
			bar2.transform.localScale = new Vector3(8+ (rate2 - rate1)*(barBg.transform.localScale.x - 2),20,1);
			bar2.gameObject.SetActive(true);
		}else{
			bar2.gameObject.SetActive(false);
		}	
	}
}
