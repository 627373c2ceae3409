/*
 * Confirmation popup for a consumable sold in bundles of defaultBuyNum: updateData shows the
 * bundle price, and OnConfirm buys the bundle through GameSetting, reports a shortfall to
 * updateGameObject, refreshes its table and destroys itself.
 */
using UnityEngine;

public class ShopItemBuyConfirm : MonoBehaviour {

	/// <summary>
	/// Bundle size used for the price shown, the price charged and the shortfall; e.g. a 20-gold
	/// item costs 100.
	/// </summary>
	public const int defaultBuyNum = 5;
	
	public WeaponConfiguration.ShopItem item;
	public UILabel descriptionLabel;//物品的说明
	public UISprite priceSprite;//图片图标
	public UILabel priceLabel;//价格
	public GameObject updateGameObject;
	public UILabel nameLabel;
	public UISprite itemSprite;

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
		if( !GameSetting.GetInstance().buyItems( item , ShopItemBuyConfirm.defaultBuyNum ) )
		{
			// The shortage popup receives the whole bundle price, not the unit price.
			updateGameObject.SendMessage( "ShowLuckOfMoney" , item.resource * ShopItemBuyConfirm.defaultBuyNum);
		}

		// Unlike the shortage call above, the refresh is skipped when no target is set.
		if( updateGameObject != null )
		{
			updateGameObject.SendMessage("UpdateDataInTable");
		}
		Destroy(this.gameObject);
	}
	
	public void updateData()
	{
		descriptionLabel.text = GameSetting.GetInstance().wordManager.GetWord(item.description);

		if( item.resource.cash > 0 )
		{
			this.priceSprite.spriteName = "cash";
			this.priceLabel.text = (item.resource * ShopItemBuyConfirm.defaultBuyNum).cash.ToString();
		}
		else
		{
			this.priceSprite.spriteName = "gold";
			this.priceLabel.text = (item.resource * ShopItemBuyConfirm.defaultBuyNum).gold.ToString();
		}
		this.priceSprite.MakePixelPerfect();

		this.nameLabel.text = item.name;
		this.itemSprite.spriteName = item.altasName;
		this.itemSprite.MakePixelPerfect();

	}
}
