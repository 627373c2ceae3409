/*
 * In-game item button: updateData enables the slot (full colour, count shown) only when at least
 * one is owned and it isn't the health-recover item against a Protect enemy, else greys it out;
 * OnItemClick forwards to the callback only while enabled.
 */
using UnityEngine;

public class SnipUIItemSlot : MonoBehaviour {

	public UILabel label;

	public UISprite sprite;

	public WeaponConfiguration.ShopItem item;

	public IUIItemSlotCallback iUIItemSlotCallback;

	public bool itemEable;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData()
	{
		int count = GameSetting.GetInstance().getPackItemNum( item.id );
		this.label.text = GameSetting.GetInstance().getPackItemNum( item.id ).ToString();

		// The object casts make this a reference check against the configured healthRecover
		// instance.
		if( count > 0 && !( iUIItemSlotCallback.enemyType == SFSM_Sniper_Zombie.StoryEnemyType.Protect && (object)item == (object)GameSetting.GetInstance().weaponConfiguration.healthRecover ) )
		{
			this.label.gameObject.SetActive(true);
			this.sprite.color = new Color( 1 , 1 , 1 , 1 );
			this.itemEable = true;
		}
		else
		{
			this.label.gameObject.SetActive(false);
			this.sprite.color = new Color( 0.5f , 0.5f , 0.5f , 1 );
			this.itemEable = false;
		}

		this.sprite.spriteName = item.altasName;
	}

	public void OnItemClick()
	{
		if( itemEable )
		{
			this.iUIItemSlotCallback.OnUserItem( item );
		}
	}
}
