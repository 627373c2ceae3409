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
		if(resource.cash>0){
			resourceSign.spriteName="cash";
			num.text=resource.cash.ToString();
		}else{
			resourceSign.spriteName="gold";
			num.text=resource.gold.ToString();
		}
		
		float num1 = num.relativeSize.x * num.transform.localScale.x;
		float num2 = resourceSign.transform.localScale.x;
		resourceSign.transform.localPosition = new Vector3((num1 + num2) / 2f, 0, 0)		;
		num.transform.localPosition = new Vector3((num1 + num2) / 2f - num2, 0, -1);
		
		
			
	}
	
}
