/*
 * Confirmation panel for unlocking an equipment slot. It shows the gold price if there is one,
 * else cash; on confirm GameSetting.unlockSlot decides, updateObject is told to refresh or to
 * ShowLuckOfMoney with the slot's price, and the panel closes either way.
 */
using UnityEngine;

public class UnlockItemConfirm : MonoBehaviour
{
	public PlayerConfiguration.EquipSlot slot;
	public int index;
	public GameObject updateObject;
	public UILabel priceLabel;
	public UISprite priceSprite;

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}

	public void updateData()
	{
		if (slot.resource.gold > 0)
		{
			priceSprite.spriteName = "gold";
			priceLabel.text = slot.resource.gold.ToString();
		}
		else
		{
			priceSprite.spriteName = "cash";
			priceLabel.text = slot.resource.cash.ToString();
		}
	}

	public void OnConfirm()
	{
		if (GameSetting.GetInstance().unlockSlot(slot))
		{
			updateObject.SendMessage("updateUnlockItemSlotForce", index);
			updateObject.SendMessage("UpdateDataInTable", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			updateObject.SendMessage("ShowLuckOfMoney", slot.resource);
		}
		Destroy(gameObject);
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
