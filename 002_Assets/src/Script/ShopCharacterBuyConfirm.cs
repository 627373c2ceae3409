/*
 * Confirmation popup for a character item: updateData shows its name, localized description, art
 * and price, and OnConfirm tries the purchase through GameSetting, messages updateGameObject and
 * destroys itself; Escape closes it after the tutorial.
 */
using UnityEngine;

public class ShopCharacterBuyConfirm : MonoBehaviour {

	public WeaponConfiguration.ShopItem item;
	public UILabel descriptionLabel;//物品的说明
	public UISprite priceSprite;//图片图标
	public UILabel priceLabel;//价格
	public UILabel nameLabel;
	public UISprite itemSprite;
	public GameObject updateGameObject;
	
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
		// On failure the manager gets the item's price for its shortage popup; on success it is
		// asked to equip the item; the table refresh follows either way.
		if( !GameSetting.GetInstance().buyCharacter( item ) )
		{
			this.updateGameObject.SendMessage( "ShowLuckOfMoney" , item.resource );
		}
		else
		{
			this.updateGameObject.SendMessage( "tryEquipAutomatic" , item );
		}

		updateGameObject.SendMessage("UpdateDataInTable");
		Destroy(this.gameObject);
	}
	
	public void updateData()
	{
		descriptionLabel.text = GameSetting.GetInstance().wordManager.GetWord(item.description);
		this.nameLabel.text = item.name;
		this.itemSprite.spriteName = item.altasName;
		this.itemSprite.MakePixelPerfect();
		
		if( item.resource.cash > 0 )
		{
			this.priceSprite.spriteName = "cash";
			this.priceLabel.text = item.resource.cash.ToString();
		}
		else
		{
			this.priceSprite.spriteName = "gold";
			this.priceLabel.text = item.resource.gold.ToString();
		}
		this.priceSprite.MakePixelPerfect();
	}
}
