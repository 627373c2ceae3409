/*
 * Offers the recommended purchase held in fItem. updateData shows the translated title and
 * description, the item's name and sprite, and a price in cash or gold. For items, the price and
 * the purchase cover 5 units and the count badge is shown; otherwise the quantity is 1. OnConfirm
 * buys through GameSetting, then uses SendMessage to tell updateGameObject to report a money
 * shortfall, to auto-equip after a successful character purchase, and to refresh, and finally
 * destroys the dialog.
 */
using UnityEngine;

public class FailRecommendViewController : MonoBehaviour {

    public UILabel title;
    public UILabel description;
    
    public GameObject num;
    public UILabel nameLabel;
    public UILabel priceLabel;
    public UISprite priceSprite;

    public UISprite itemSprite;

    public WeaponConfiguration.FailRecommendItem fItem;

    public GameObject updateGameObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateData() {
        if (fItem != null)
        {
            title.text = GameSetting.GetInstance().wordManager.GetWord(fItem.name);
            description.text = GameSetting.GetInstance().wordManager.GetWord(fItem.description);
            // The quantity drives the displayed price. For example, an item with resource.cash 20
            // shows 100.
            int num = 5;
            if (!fItem.isItem) {
                num = 1;
            }
            // Cash is used whenever the item has any cash cost; otherwise gold is shown.
            if (fItem.item.resource.cash > 0)
            {
                priceSprite.spriteName = "cash";
                priceLabel.text = (fItem.item.resource * num).cash + "";
            }
            else
            {
                priceSprite.spriteName = "gold";
                priceLabel.text = (fItem.item.resource * num).gold + "";
            }
            priceSprite.MakePixelPerfect();
            nameLabel.text = fItem.item.name;
            itemSprite.spriteName = fItem.item.altasName;
            itemSprite.MakePixelPerfect();
            if (fItem.isItem)
            {
                this.num.SetActive(true);
            }
            else
            {
                this.num.SetActive(false);
            }
        }
    }

    public void OnConfirm() {
        if (fItem.isItem)
        {
            // The amount bought matches the 5 used for the displayed price. In this branch every
            // message is sent only when updateGameObject is set.
            if (!GameSetting.GetInstance().buyItems(fItem.item, 5) && updateGameObject != null)
            {
                updateGameObject.SendMessage("ShowLuckOfMoney", fItem.item.resource * 5);
            }
            if (updateGameObject != null)
            {
                // DontRequireReceiver lets a target without updateData receive this message
                // without an error.
                updateGameObject.SendMessage("updateData", SendMessageOptions.DontRequireReceiver);
            }
            Destroy(gameObject);
        }
        else {
            if (!GameSetting.GetInstance().buyCharacter(fItem.item))
            {
                // The shortfall sent is the unmultiplied resource, which matches the quantity of 1
                // used for characters.
                updateGameObject.SendMessage("ShowLuckOfMoney", fItem.item.resource);
            }
            else {
                // Auto-equip is requested only after buyCharacter succeeds.
                updateGameObject.SendMessage("tryEquipAutomatic", fItem.item);
            }
            updateGameObject.SendMessage("updateData", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }

    public void OnClose() {
        Destroy(gameObject);
    }
}
