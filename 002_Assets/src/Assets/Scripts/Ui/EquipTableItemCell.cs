/*
 * Fills one shop-item row from item and sends its buttons onward. Start evaluates the three
 * UICalcExpression layouts once. updateData copies the sprite, name, pack count and translated
 * description into the widgets, and hides the equip button when item is the manager's current
 * focused item-slot item. OnBuy goes to the manager, and OnEquip goes to whatever delegate is in
 * equipAction.
 */
using UnityEngine;

public class EquipTableItemCell : MonoBehaviour {

    public WeaponConfiguration.ShopItem item;
    public EquipManagerLogic manager;
    public UISprite itemSprite;
    public UILabel nameLabel;
    public UILabel numLabel;
    public UILabel description;
    public GameObject equipBtnObject;

    /// <summary>
    /// Assigned by whoever owns the row; while it is null, OnEquip does nothing.
    /// </summary>
    public System.Action<WeaponConfiguration.ShopItem> equipAction;

    public UICalcExpression bg;
    public UICalcExpression left;
    public UICalcExpression right;

	// Use this for initialization
	void Start () {
        // Every expression gets buildStack before any of them runs CalcValues.
        bg.buildStack();
        left.buildStack();
        right.buildStack();
        bg.CalcValues(); left.CalcValues(); right.CalcValues();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateData() {
        // With a null item the widgets keep whatever they showed before.
        if (item != null)
        {
            itemSprite.spriteName = item.altasName;
            itemSprite.MakePixelPerfect();
            nameLabel.text = item.name;
            numLabel.text = GameSetting.GetInstance().getPackItemNum(item.id).ToString();
            description.text = GameSetting.GetInstance().wordManager.GetWord(item.description);
            // This is a reference comparison, so only the same ShopItem instance hides the button
            // and its sprite.
            if (manager.currentForceItemSlotShopItem() == item)
            {
                equipBtnObject.SetActive(false);
                if (equipBtnObject.GetComponentInChildren<UISprite>() != null)
                {
                    equipBtnObject.GetComponentInChildren<UISprite>().enabled = false;
                }
            }
            else
            {
                equipBtnObject.SetActive(true);
                if (equipBtnObject.GetComponentInChildren<UISprite>() != null)
                {
                    equipBtnObject.GetComponentInChildren<UISprite>().enabled = true;
                }
            }
        }
    }

    public void OnBuy()
    {
        manager.OnBuyItems(item);
    }

    public void OnEquip() {
        if (equipAction != null) {
            equipAction(item);
        }
    }
}
