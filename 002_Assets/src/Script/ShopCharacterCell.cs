/*
 * One row of the character tab, filled by ShopManagerLogic.updateTable; updateData shows the art,
 * name and localized description, and OnBuy opens the manager's confirm popup for this item.
 */
using UnityEngine;

public class ShopCharacterCell : MonoBehaviour {

	public WeaponConfiguration.ShopItem item;
	public UISprite characterSpritel;
	public UILabel descriptionLabel;
	public UILabel nameLabel;
	public GameObject btn;
	public UISprite priceSprite;
	public UILabel priceLabel;

	public ShopManagerLogic shopManagerLogic;

	public UISprite acquiredSprite;
	
	// Use this for initialization
	void Start () {
	
	}

	public void updateData()
	{
		// A null pack entry means the item isn't owned: show its price (cash if any, else gold)
		// and the buy button; owned items show the acquired mark and no button.
		if( GameSetting.GetInstance().GetPackItem( item.id ) == null )
		{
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
			this.btn.SetActive( true );
			this.acquiredSprite.gameObject.SetActive( false );
		}
		else
		{
			this.btn.SetActive( false );
			this.acquiredSprite.gameObject.SetActive( true );
		}
		
		this.characterSpritel.spriteName = item.altasName;
		this.characterSpritel.MakePixelPerfect();
		this.descriptionLabel.text = GameSetting.GetInstance().wordManager.GetWord( item.description );
		this.nameLabel.text = item.name;
	}

	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnBuy()
	{
		shopManagerLogic.OnBuyCharacter( this.item );
	}

	/// <summary>
	/// Only logs presses.
	/// </summary>
	void OnPress( bool pressed )
	{
		Debug.Log("OnPress " );
	}
}
