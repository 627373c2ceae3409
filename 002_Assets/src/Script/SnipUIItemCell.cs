using UnityEngine;

public class SnipUIItemCell : MonoBehaviour {

	public WeaponConfiguration.ShopItem item;
	
	public UILabel numLabel;
	public UISprite itemSprite;

	public SnipUIManager manager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData()
	{
		// The count is shown followed by "*", e.g. "3*".
		numLabel.text = GameSetting.GetInstance().getPackItemNum( item.id ).ToString() + "*";
		itemSprite.spriteName = item.altasName;
	}

	public void OnItemClick()
	{
		manager.OnUserItem( item );
	}
}
