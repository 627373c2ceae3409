/*
 * One row of the bank tab: ShopManagerLogic assigns payment and itself, then calls updateData,
 * which shows the real-money price, name, art and resource amount, switching to a struck-through
 * original plus boosted amount during a sale. OnBuy hands the payment's sku to the third-party
 * purchase call and logs a click event, unless isInstallFreedom is set.
 */
using UnityEngine;

public class ShopBankItemCell : MonoBehaviour {
	
	public ShopManagerLogic shopManagerLogic;

	public UISprite sprite;
	public UILabel label;
	public WeaponConfiguration.Payment payment;

	public UILabel buyMoneyLabel;
	public UILabel nameLabel;
	public UILabel cutOffOriginalLabel;
	public UILabel cutOffNowLabel;
	public UISprite cutOffLine;
	public UISprite hotSprite;
	public UILabel buffUpLabel;
	public GameObject buffUpObject;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnBuy()
	{
		if (!GameSetting.GetInstance().isInstallFreedom)
		{
			ThirdPartUtil.PurchasePay(payment.sku);
			// The event name carries the bank source, and its value is the price in whole currency
			// units, e.g. 499 cents becomes 4.99.
			ThirdPartUtil.CountlyEvent("IAP_CLICK_" + GameSetting.GetInstance().bankSource.ToString(), (float)payment.dollar / 100.0f);
		}
	}
	
	public void updateData()
	{
		int amount = 0;
		string amountStr = string.Empty;
		
		if( payment.resource.gold > 0 )
		{
			this.sprite.spriteName = "gold";
			amount = payment.resource.gold;
			
			this.label.text = "*" + amountStr;
		}
		else
		{
			this.sprite.spriteName = "cash";
			amount = payment.resource.cash;
			
			this.label.text = "*" + amountStr;
		}

		if( GameSetting.GetInstance().isCutOff )
		{
			string origin = amount.ToString();
			origin = addComma(origin);
			// The sale amount is truncated toward zero: 999 with cutOffRate 0.25 gives 1248.
			amount = (int)(amount * (1.0 + payment.cutOffRate));
			amountStr = amount.ToString();
			amountStr = addComma(amountStr);
			this.label.gameObject.SetActive(false);
			this.cutOffLine.gameObject.SetActive(true);
			this.cutOffNowLabel.gameObject.SetActive(true);
			this.cutOffOriginalLabel.gameObject.SetActive(true);
			
			this.cutOffNowLabel.text = "*" + amountStr;
			this.cutOffOriginalLabel.text = "*" + origin;
			// The strike line spans the original label's rendered width plus 15, at a height of 4.
			this.cutOffLine.transform.localScale = new Vector3( this.cutOffOriginalLabel.relativeSize.x * this.cutOffOriginalLabel.transform.localScale.x + 15    , 4 , 1 );
			
			this.buffUpObject.SetActive(false);
			
			if( payment.isHot )
			{
				this.hotSprite.gameObject.SetActive(true);
			}
			else
			{
				this.hotSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			amountStr = amount.ToString();
			amountStr = addComma(amountStr);
			this.label.gameObject.SetActive(true);
			this.cutOffLine.gameObject.SetActive(false);
			this.cutOffNowLabel.gameObject.SetActive(false);
			this.cutOffOriginalLabel.gameObject.SetActive(false);
			
			this.label.text = "*" + amountStr;
			// The buffUp bonus percent appears only outside a sale; during a sale the hot marker
			// is used instead.
			if( payment.buffUp > 0 )
			{
				this.buffUpObject.SetActive(true);
				this.buffUpLabel.text = "+" + payment.buffUp + "%";
			}
			else
			{
				this.buffUpObject.SetActive(false);
			}
			
			this.hotSprite.gameObject.SetActive(false);
		}
		
		// This replaces the currency sprite name chosen above with the pack's own art.
		this.sprite.spriteName = payment.altasName;
		this.sprite.MakePixelPerfect();
		
		int remainder = payment.dollar % 100;
		if( remainder > 0 )
		{
			this.buyMoneyLabel.text = (payment.dollar / 100).ToString() + "." + remainder.ToString() ;
		}
		else
		{
			this.buyMoneyLabel.text = (payment.dollar / 100).ToString() ;
		}

		this.nameLabel.text = payment.name;
	}
	
	/// <summary>
	/// Groups digits in threes from the right: "1234567" becomes "1,234,567"; the i != 0 test stops
	/// a leading comma, so "123456" becomes "123,456".
	/// </summary>
	static string addComma( string content )
	{
		string result = string.Empty;
		
		for( int i = content.Length - 1 ; i >= 0 ; i-- )
		{
			result = content[i] + result;
			
			if( (content.Length - i) % 3 == 0 && i != 0 )
			{
				result = "," + result;
			}
		}
		
		return result;
	}
}
