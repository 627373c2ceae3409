/*
 * Shows a price as a currency sprite plus an amount, using cash when the Resource has any cash and
 * gold otherwise, then places the sprite and the label side by side.
 */
using UnityEngine;

public class WeaponResourceLabel : MonoBehaviour
{

	public UISprite resourceSign;
	public UILabel num;
	
	public Resource resource;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void updateData(){
		// A cash value of zero or below falls through to gold, so a resource that has both shows
		// only its cash.
		if(resource.cash>0){
			resourceSign.spriteName="cash";
			num.text=resource.cash.ToString();
		}else{
			resourceSign.spriteName="gold";
			num.text=resource.gold.ToString();
		}
		
		// The label's width is its relative size times its x scale, and the sign's width is its x
		// scale alone. Example: label 60 and sign 20 put the sign at x 40 and the label at x 20.
		float labelWidth = num.relativeSize.x * num.transform.localScale.x;
		float signWidth = resourceSign.transform.localScale.x;
		resourceSign.transform.localPosition = new Vector3((labelWidth + signWidth) / 2f, 0, 0)		;
		num.transform.localPosition = new Vector3((labelWidth + signWidth) / 2f - signWidth, 0, -1);
		
		
			
	}
	
}
