/*
 * One row of the items tab: updateData shows the art, name, localized description, owned count and
 * bundle price, and OnBuy opens the manager's confirm popup.
 */
using UnityEngine;

public class ShopItemCell : MonoBehaviour {

	/// <summary>
	/// Must match ShopItemBuyConfirm.defaultBuyNum, or the listed price will differ from what the
	/// popup charges.
	/// </summary>
	private const int defaultBuyNum = 5;

	public WeaponConfiguration.ShopItem item;
	public UISprite itemSprite;
	public UILabel descritionLabel;

	public UILabel nameLabel;
	public UILabel numLabel;
	public UISprite priceSprite;
	public UILabel priceLabel;
	public GameObject buyBtn;
	public GameObject equipBtn;
	
	public ShopManagerLogic shopManagerLogic;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData()
	{
		this.itemSprite.spriteName = item.altasName;
		this.itemSprite.MakePixelPerfect();

		this.descritionLabel.text = GameSetting.GetInstance().wordManager.GetWord( item.description );
		this.nameLabel.text = item.name;

		this.numLabel.text = GameSetting.GetInstance().getPackItemNum( item.id ).ToString();

		// Shows cash when the item has any cash price, otherwise gold.
		if( item.resource.cash > 0 )
		{
			this.priceSprite.spriteName = "cash";
			this.priceLabel.text = (item.resource * ShopItemCell.defaultBuyNum).cash.ToString();
		}
		else
		{
			this.priceSprite.spriteName = "gold";
			this.priceLabel.text = (item.resource * ShopItemCell.defaultBuyNum).gold.ToString();
		}
	}

	public void OnBuy()
	{
		Debug.Log("OnBuy");
		shopManagerLogic.OnBuyItems( this.item );
	}
}
