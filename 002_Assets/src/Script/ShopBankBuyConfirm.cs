/*
 * Confirmation popup for a bank payment: updateData shows the pack art, real-money price and
 * resource amount, and OnConfirm grants the resource through GameSetting, asks updateGameObject to
 * refresh its table, then destroys itself. Escape closes it once the tutorial is over.
 */
using UnityEngine;

public class ShopBankBuyConfirm : MonoBehaviour {
	
	public WeaponConfiguration.Payment payment;
	public UISprite itemSprite;//物品图片
	public UILabel descriptionLabel;//物品的说明
	public UISprite priceSprite;//图片图标
	public UILabel priceLabel;//价格
	public GameObject updateGameObject;
	public UILabel buyMoneyLabel;

	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver )
		{
			this.OnClose();
		}
	}
	
	
	public void OnClose()
	{
		Destroy(this.gameObject);
	}
	
	public void OnConfirm()
	{
		if( GameSetting.GetInstance().isCutOff )
		{
			// During a sale the granted resource is scaled by 1 + cutOffRate, the same multiple
			// updateData shows.
			Resource r = payment.resource * ( 1 + payment.cutOffRate );

			GameSetting.GetInstance().purchaseResource( r );
		}
		else
		{
			GameSetting.GetInstance().purchaseResource( payment.resource );
		}

		updateGameObject.SendMessage("UpdateDataInTable");
		Destroy(this.gameObject);
	}

	public void updateData()
	{
		this.itemSprite.spriteName = payment.altasName;
		this.itemSprite.MakePixelPerfect();

		// dollar is in cents: 499 shows as "4.99" and 300 as "3".
		int remainder = payment.dollar % 100;
		if( remainder > 0 )
		{
			this.buyMoneyLabel.text = (payment.dollar / 100).ToString() + "." + remainder.ToString() ;
		}
		else
		{
			this.buyMoneyLabel.text = (payment.dollar / 100).ToString() ;
		}

		double multiple = 1;

		if( GameSetting.GetInstance().isCutOff )
		{
			multiple += payment.cutOffRate;
		}

		// Only one currency is shown: cash when the pack gives any, else gold; e.g. 1000 gold at
		// cutOffRate 0.5 shows 1500.
		if( payment.resource.cash > 0 )
		{
			this.priceSprite.spriteName = "cash";
			this.priceLabel.text = ((int)(payment.resource.cash * multiple)).ToString();
		}
		else
		{
			this.priceSprite.spriteName = "gold";
			this.priceLabel.text = ((int)(payment.resource.gold * multiple)).ToString();
		}
		this.priceSprite.MakePixelPerfect();
	}
}
