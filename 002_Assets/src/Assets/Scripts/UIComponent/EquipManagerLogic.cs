/*
 * Runs the equipment screen: a scrollable grid lists the choices for whichever equipment slot has
 * focus, and the slot icons show what the player currently has equipped. Start builds the choice
 * lists from the GameSetting singleton, focuses the default slot and draws every slot icon. A tap
 * on a slot goes to SetForceSlot, which may first show an unlock dialog, then rebuilds the grid
 * with weapon, item or character cells and moves the highlight. Each cell is given this manager
 * and calls back into OnEquip*, OnBuy* or ShowCompare. Those callbacks write to GameSetting and
 * then redraw the icons and send updateData to every cell. The focused slot name in
 * lastForceSlotName decides which GameSetting field an equip call writes to.
 */
using UnityEngine;
using System.Collections;

public class EquipManagerLogic : MonoBehaviour {

	public Transform CameraObject;
	public Transform buyConfirmObject = null;
	public Transform itemBuyConfirm = null;
	public Transform unlockItemSlotConfirm;
	public Transform characterBuyConfirm = null;

	public GameObject defaultForceGameObject;
	public GameObject weaponCell = null;
	public GameObject itemCell = null;
	public GameObject characterCell = null;
	public UIGrid table;
	public UIScrollBar scrollBar;

	public UISprite mainWeaponSprite = null;
	public UISprite secondWeaponSprite = null;
	public UISprite[] items;
	public UISprite grenadeSprite;
	/// <summary>
	/// Slot buttons for the item slots, in the same order as playerConfiguration.itemSlots;
	/// SetForceSlot picks from this array by index when it moves focus to another item slot.
	/// </summary>
	public GameObject[] itemSlots;
	public UISprite bulletProofSprite = null;
	public UISprite gloveSprite = null;
	public UISprite goldenBulletSprite = null;
	public UISprite goldenClipSprite = null;

	public UIPanel panel;

	/// <summary>
	/// The slot button that is drawn highlighted now; SetForceSlot uses it to reset the old frame
	/// before it highlights a new one.
	/// </summary>
	private GameObject forceGameObject = null;
	/// <summary>
	/// Name of the slot whose choices fill the grid. It changes only when a switch is accepted, so
	/// it never names a locked slot.
	/// </summary>
	public string lastForceSlotName;

	public GameObject topBar;

	public GameObject compareGameObject;
	public GameObject luckOfMoneyGameObject;

	private WeaponConfiguration.ShopItem[] bulletProofList = null;
	private WeaponConfiguration.ShopItem[] gloveList = null;
	private WeaponConfiguration.ShopItem[] itemList = null;
	private WeaponConfiguration.ShopItem[] grenadeList = null;

	public EuiqpItemNumController greneradeNumController;
	public EuiqpItemNumController[] itemsNumController;

	public GameObject secondWeaponSlot;

	/// <summary>
	/// Weapons offered in the grid, after Start has filtered them.
	/// </summary>
	private UserWeapon[] weapons;
	// Use this for initialization
	void Start () {
		// The copy is the list that gets edited, while the loop walks the original, so removing
		// entries does not break the enumeration.
		var weaponList = new System.Collections.Generic.List<UserWeapon>(GameSetting.GetInstance().weapons);
		foreach (UserWeapon weapon in GameSetting.GetInstance().weapons)
		{
			// Unless isChris is set, the three named weapons are hidden when the player does not
			// own them.
			if(!GameSetting.GetInstance().isChris && weapon.hasWeapon() == false) {
				if(weapon.name == "AK47_2" || weapon.name == "Shotgun_2" || weapon.name == "zuolun_2") {
					weaponList.Remove(weapon);
				}
			}
		}
		weapons = weaponList.ToArray();
		// A single ArrayList is filled, turned into a typed ShopItem array and cleared, once for
		// each category.
		ArrayList shopItems = new ArrayList();

		shopItems.AddRange(GameSetting.GetInstance().weaponConfiguration.bulletProofs);
		bulletProofList = (WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		shopItems.Clear();

		shopItems.AddRange(GameSetting.GetInstance().weaponConfiguration.gloves);
		gloveList = (WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		shopItems.Clear();

		// The order added here is the order of the grid cells and of the index i in their names.
		shopItems.Add (GameSetting.GetInstance().weaponConfiguration.normalGrenade);
		shopItems.Add (GameSetting.GetInstance().weaponConfiguration.highGrenade);
		shopItems.Add (GameSetting.GetInstance().weaponConfiguration.burnGrenade);
		grenadeList = (WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		shopItems.Clear ();

		shopItems.Add (GameSetting.GetInstance ().weaponConfiguration.healthRecover);
		shopItems.Add (GameSetting.GetInstance ().weaponConfiguration.timeFreeze);
		shopItems.Add (GameSetting.GetInstance ().weaponConfiguration.headLargen);
		shopItems.Add (GameSetting.GetInstance ().weaponConfiguration.zombieAttractTarget);
		itemList = (WeaponConfiguration.ShopItem[])shopItems.ToArray (typeof(WeaponConfiguration.ShopItem));
		shopItems.Clear ();

		// Focuses the default slot so the grid holds its list before the slot icons are drawn.
		SetForceSlot (defaultForceGameObject, defaultForceGameObject.name);

		resetWeaponSlotSprite ();
		updateItemSprites ();
		updateCharacterSprites ();
		updateGrenadeSprites ();

		Screen.showCursor = true;

	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnShowDetialWeapon() {
		LevelController.GetInstance ().loadLevel ("WeaponDetial");
	}

	public void OnBack() {
		LevelController.GetInstance ().backLastLevel ();
	}

	/// <summary>
	/// The three special weapons, when not owned, are not bought here. The weapon goes through
	/// LevelController.transmitObject to the "ChrisWeapon" scene, which loads asynchronously while
	/// the top bar shows loading. Any other weapon gets a buy dialog under the camera, and the
	/// dialog keeps a reference back to this manager.
	/// </summary>
	public void showBuyConfirm(UserWeapon w) {
		if (w.hasWeapon () == false) {
			if (w.name == "AK47_2") {
				LevelController.GetInstance().transmitObject = w;
				LevelController.GetInstance().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading();
				return;
			}else if(w.name == "Shotgun_2") {
				LevelController.GetInstance().transmitObject = w;
				LevelController.GetInstance().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading();
				return;
			}else if(w.name == "zuolun_2") {
				LevelController.GetInstance().transmitObject = w;
				LevelController.GetInstance().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading();
				return;
			}
		}
		var p = Instantiate (buyConfirmObject) as Transform;
		p.gameObject.name = buyConfirmObject.gameObject.name + "_C";
		p.parent = CameraObject;

		p.localPosition = new Vector3 (0, 0, -3);
		p.localScale = new Vector3 (1, 1, 1);

		p.gameObject.GetComponent<BuyConfirmLogic>().setWeaponInfo(w);
		p.gameObject.GetComponent<BuyConfirmLogic>().equipManagerLogic = this;

	}

	private void clearTable() {
		// Works from the last child back to the first so the indices still left stay valid.
		// DestroyImmediate removes the children at once, so the grid reposition in the same frame
		// does not count the old cells.
		for (var i = table.transform.GetChildCount()-1; i>=0; i--) {
			DestroyImmediate(table.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Moves focus to a slot and fills the grid with that slot's choices. Tapping the slot that
	/// already has focus does nothing. Locked slots open an unlock dialog and leave focus where it
	/// was. The grid position is reset only when the grid was rebuilt.
	/// </summary>
	public void SetForceSlot(GameObject slotObject, string slotName) {
		if (lastForceSlotName == slotName) {
			return;
		}
		var needUpdate = true;
		// Switching between the two weapon slots keeps the same weapon list, so the cells are only
		// refreshed and not rebuilt.
		if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			if(lastForceSlotName == "mainWeaponSlot" ||
				lastForceSlotName == "secondWeaponSlot"
			) {
				needUpdate = false;
			}
		}
		

		if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			// The second weapon slot is locked while rightWeapon.unlockState is 0 or less. It
			// opens the unlock dialog with index -1, which updateUnlockItemSlotForce reads back as
			// the weapon slot.
			if(GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && slotName == "secondWeaponSlot") {
				var push = Instantiate (unlockItemSlotConfirm, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
				push.parent = CameraObject;
				push.localScale = new Vector3 (1, 1, 1);
				push.localPosition = new Vector3 (0, 0, -5);
				push.gameObject.GetComponent<UnlockItemConfirm>().slot = GameSetting.GetInstance().playerConfiguration.rightWeapon;
				push.gameObject.GetComponent<UnlockItemConfirm>().index = -1;
				push.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
				push.gameObject.GetComponent<UnlockItemConfirm>().updateData();
				needUpdate = false;
			}
			else {
				lastForceSlotName = slotName;
				// Refreshes the cells already present so they show their equipped state against
				// the newly focused weapon slot.
				UpdateDataInTable();
			}

		}
		Debug.Log ("SetForceSlotName:" + slotName + " " + lastForceSlotName);
		if(slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			if(needUpdate) {
				clearTable();
				foreach(UserWeapon w in weapons) {
					var p = Instantiate(weaponCell) as GameObject;
					p.transform.parent = table.transform;
					p.transform.localScale = new Vector3(1, 1, 1);
					p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
				
					var ec = p.GetComponent<EquipTableWeaponCell>();
					ec.manager = this;
					ec.weapon = w;
				
					ec.updateData();
				}
			}
		}
		if (slotName.StartsWith ("item")) {
			//item1Slot
			Debug.Log("OnForce:" + (int.Parse(slotName.Substring(4,1))-1));
			var index = int.Parse(slotName.Substring(4,1))-1;
			var slot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
			if(slot.unlockState <= 0) {
				// A locked slot can be unlocked only when it is the first slot or the slot before
				// it is unlocked, so slots unlock in order.
				if(index == 0 || GameSetting.GetInstance().playerConfiguration.itemSlots[index-1].unlockState > 0) {
					Debug.Log ("Push confirm");
					var push = Instantiate (unlockItemSlotConfirm, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
					push.parent = CameraObject;
					push.localScale = new Vector3 (1, 1, 1);
					push.localPosition = new Vector3 (0, 0, -5);
					push.gameObject.GetComponent<UnlockItemConfirm>().slot = slot;
					push.gameObject.GetComponent<UnlockItemConfirm>().index = index;
					push.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
					push.gameObject.GetComponent<UnlockItemConfirm>().updateData();
					needUpdate = false;
				}
				else {
					// Otherwise the code walks back to the last unlocked slot and retries with the
					// slot after it. Example: slot 0 unlocked and slots 1 and 2 locked, tap
					// item3Slot. The index goes 2→1, then the loop steps 1→0 and stops on slot 0,
					// and the retry is item2Slot, which opens its unlock dialog. When no slot is
					// unlocked, the loop ends at -1 and the retry is item1Slot.
					index--;
					for(;index >= 0 && GameSetting.GetInstance().playerConfiguration.itemSlots[index].unlockState <= 0;index--) {
					}
					SetForceSlot(itemSlots[index+1],itemSlots[index+1].name);
					return;
				}


			}
			else {
				needUpdate = true;
				lastForceSlotName = slotName;
			}

			if(needUpdate) {
				clearTable ();
				for (int i=0; i<itemList.Length; i++) {
					WeaponConfiguration.ShopItem item = itemList[i];
					var obj = Instantiate (itemCell) as GameObject;
					obj.name = itemCell.name+"_"+i+"_"+item.name;
					obj.transform.parent = table.transform;
					obj.transform.localScale = new Vector3 (1, 1, 1);
					obj.transform.position = new Vector3 (obj.transform.position.x, obj.transform.position.y, 0);
				
					var ic = obj.GetComponent<EquipTableItemCell> ();
					ic.manager = this;
					ic.item = item;
					ic.updateData ();
					// Item cells equip through OnEquipItem, which reads the slot index back from
					// lastForceSlotName.
					ic.equipAction = OnEquipItem;
				}
			}
		}
		// Grenades have one slot and are never locked, so this list is always rebuilt; its cells
		// equip through OnEquipGrenade.
		if (slotName == "grenadeSlot") {
			clearTable();
			lastForceSlotName = slotName;
			for(int i = 0; i < grenadeList.Length; i++) {
				WeaponConfiguration.ShopItem item = grenadeList[i];
				var p = Instantiate(itemCell) as GameObject;
				p.name = itemCell.name+"_"+i+"_"+item.name;
				p.transform.parent = table.transform;
				p.transform.localScale = new Vector3(1, 1, 1);
				p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
				
				var ic = p.GetComponent<EquipTableItemCell>();
				ic.item = item;
				ic.equipAction = OnEquipGrenade;
				ic.manager = this;
				ic.updateData();
			}
		}
		// Bullet-proof, glove, golden clip and golden bullet slots all use character cells. The
		// golden slots show the single configured item.
		if (slotName == "bulletProofSlot") {
			clearTable();
			for(int i = 0; i < bulletProofList.Length; i++) {
				WeaponConfiguration.ShopItem item = bulletProofList[i];
				var p = Instantiate(characterCell) as GameObject;
				
				p.transform.parent = table.transform;
				p.transform.localScale = new Vector3(1, 1, 1);
				p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
				
				var ec = p.GetComponent<EquipCharacterCell>();

				ec.characterItem = item;
				ec.manager = this;
				ec.updateData();
			}
			lastForceSlotName = slotName;
		}
		if (slotName == "gloveSlot") {
			clearTable();
			for(int i = 0; i < gloveList.Length; i++) {
				WeaponConfiguration.ShopItem item = gloveList[i];
				var p = Instantiate(characterCell) as GameObject;
				
				p.transform.parent = table.transform;
				p.transform.localScale = new Vector3(1, 1, 1);
				p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
				
				var ec = p.GetComponent<EquipCharacterCell>();
				ec.characterItem = item;
				ec.manager = this;
				ec.updateData();
			}
			lastForceSlotName = slotName;
		}
		if (slotName == "goldenClipSlot") {
			clearTable();
			WeaponConfiguration.ShopItem item = GameSetting.GetInstance().weaponConfiguration.goldenClip;
			var p = Instantiate(characterCell) as GameObject;
			
			p.transform.parent = table.transform;
			p.transform.localScale = new Vector3(1, 1, 1);
			p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
			
			var ec = p.GetComponent<EquipCharacterCell>();
			ec.characterItem = item;
			ec.manager = this;
			ec.updateData();
			lastForceSlotName = slotName;
		}
		if (slotName == "goldenBulletSlot") {
			clearTable();
			WeaponConfiguration.ShopItem item = GameSetting.GetInstance().weaponConfiguration.goldenBullet;
			var p = Instantiate(characterCell) as GameObject;
			
			p.transform.parent = table.transform;
			p.transform.localScale = new Vector3(1, 1, 1);
			p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, 0);
			
			var ec = p.GetComponent<EquipCharacterCell>();
			ec.characterItem = item;
			ec.manager = this;
			ec.updateData();
			lastForceSlotName = slotName;
		}
		// After a rebuild the panel is refreshed and its spring motion turned off, so it cannot
		// pull the panel away from the fixed clip and position values set next. The grid is then
		// repositioned and the scroll bar updated to match.
		if (needUpdate) {
			table.transform.parent.gameObject.GetComponent<UIPanel> ().Refresh ();
			if(panel.gameObject.GetComponent<SpringPanel>() != null) {
				panel.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
			var clipRange = panel.clipRange;
			clipRange.y = -165.6237f;
			panel.clipRange = clipRange;
			var panelPosition = panel.transform.localPosition;
			panelPosition.y = 135.377f;
			panel.transform.localPosition = panelPosition;
			table.repositionNow = true;
			table.Reposition ();
			scrollBar.ForceUpdate ();
		} 
		Debug.Log (
			"update force:" + lastForceSlotName + " " +
			slotName + " " + needUpdate);
		// The highlight moves only when the switch was accepted. When an unlock dialog opened
		// instead, lastForceSlotName still names the old slot and its frame stays selected.
		if (lastForceSlotName == slotName) {
			if(forceGameObject != null) {
				UISprite slotSprite = forceGameObject.GetComponent<UISprite>();
				slotSprite.spriteName = "equip_frame";
			}
			
			if(slotObject != null) {
				forceGameObject = slotObject;
				UISprite slotSprite = forceGameObject.GetComponent<UISprite>();
				slotSprite.spriteName = "equip_frame_selected";
			}
		}


	}
	
	/// <summary>
	/// Sends updateData to every cell in the grid, then redraws the top bar and the item and
	/// grenade icons. Every equip or buy callback ends here.
	/// </summary>
	public void UpdateDataInTable() {
		foreach (Transform t in table.transform) {
			t.gameObject.SendMessage("updateData");
		}
		topBar.SendMessage ("updateUserInfo");
		updateItemSprites ();
		updateGrenadeSprites ();
	}

	public void OnEquipWeapon(UserWeapon weapon) {
		// With focus on neither weapon slot nothing is assigned, but the icons and cells are still
		// redrawn.
		if (lastForceSlotName == "mainWeaponSlot") {
			GameSetting.GetInstance ().mainWeapon = weapon;
			
		} else if (lastForceSlotName == "secondWeaponSlot") {
			GameSetting.GetInstance ().secondWeapon = weapon;
		}
		resetWeaponSlotSprite ();
		UpdateDataInTable ();
	}

	/// <summary>
	/// The weapon's name is also its sprite name. An empty second slot shows "lock" instead of
	/// "empty" while rightWeapon is still locked.
	/// </summary>
	private void resetWeaponSlotSprite() {
		var mainWeapon = GameSetting.GetInstance().mainWeapon;
		var secondWeapon = GameSetting.GetInstance().secondWeapon;
		if(mainWeapon!=null) {
			mainWeaponSprite.spriteName = mainWeapon.name;
			mainWeaponSprite.gameObject.SetActive(true);
		}
		else {
			mainWeaponSprite.gameObject.SetActive(true);
			mainWeaponSprite.spriteName = "empty";
		}

		if(secondWeapon!=null) {
			secondWeaponSprite.spriteName = secondWeapon.name;
			secondWeaponSprite.gameObject.SetActive(true);
		}
		else {
			secondWeaponSprite.gameObject.SetActive(true);
			secondWeaponSprite.spriteName = "empty";
			
			if(GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && secondWeaponSprite.spriteName != "lock") {
				secondWeaponSprite.spriteName = "lock";
			}
		}


	}


	/// <summary>
	/// Opens the item buy dialog and gives it this object as updateGameObject, then refreshes the
	/// grid at once.
	/// </summary>
	public void OnBuyItems(WeaponConfiguration.ShopItem item) {
		Debug.Log ("OnBuyItems");
		var p = Instantiate (itemBuyConfirm, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
		p.gameObject.name = itemBuyConfirm.gameObject.name + "_C";
		p.parent = CameraObject;
		p.localScale = new Vector3 (1, 1, 1);
		p.localPosition = new Vector3 (0, 0, -5);
		p.GetComponent<ShopItemBuyConfirm> ().item = item;
		p.GetComponent<ShopItemBuyConfirm> ().updateGameObject = this.gameObject;
		p.GetComponent<ShopItemBuyConfirm> ().updateData();
		UpdateDataInTable ();
	}

	public void OnEquipItem(WeaponConfiguration.ShopItem item) {
		// Accepts an item only while an item slot has focus, because the slot index comes from the
		// focused slot's name.
		if(lastForceSlotName.StartsWith("item") == false) {
			Debug.LogError("force slot check eror");
			return;
		}
		Debug.Log ("lastForceSlotName:" + lastForceSlotName);
		var index = int.Parse (lastForceSlotName.Substring (4, 1)) - 1;
		Debug.Log ("OnEquipItem:" + index);
		GameSetting.GetInstance ().equipItem(item, index);
		UpdateDataInTable ();
	}

	/// <summary>
	/// Finds the ShopItem for the item id stored in the focused item slot or grenade slot. It
	/// returns null when the slot is empty, the id matches no known item, or another kind of slot
	/// has focus. For item slots every check runs, so the last match wins if two ids are equal.
	/// </summary>
	public WeaponConfiguration.ShopItem currentForceItemSlotShopItem() {
		WeaponConfiguration.ShopItem item =null;
		if (lastForceSlotName.StartsWith ("item")) {
			//item1Slot
			var index = int.Parse (lastForceSlotName.Substring (4, 1)) - 1;
			var slot = GameSetting.GetInstance ().playerConfiguration.itemSlots [index];
			if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.headLargen.id) {
				item = GameSetting.GetInstance().weaponConfiguration.headLargen;
			}
			if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.healthRecover.id) {
				item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
			}
			if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.timeFreeze.id) {
				item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
			}
			if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.zombieAttractTarget.id) {
				item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
			}
		}

		if (lastForceSlotName == "grenadeSlot") {
			var slot = GameSetting.GetInstance().playerConfiguration.grenade;
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id) {
				item = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
			}
			else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id) {
				
				item = GameSetting.GetInstance().weaponConfiguration.highGrenade;
			}
			else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id) {
				item = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
			}
			
		}
		Debug.Log ("lastForceSlotName:" + lastForceSlotName);
		return item;
	}

	//装备物品
	public void updateItemSprites() {
		// items and itemsNumController are indexed in step with playerConfiguration.itemSlots, so
		// both must be at least as long as it. A null slot is skipped and its icon left as it was.
		for (int i=0;i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length;i++) {
			var slot = GameSetting.GetInstance().playerConfiguration.itemSlots[i];
			if(slot != null) {
				WeaponConfiguration.ShopItem item = null;
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id) {
					item = GameSetting.GetInstance().weaponConfiguration.headLargen;
				}
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id) {
					item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
				}
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id) {
					item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
				}
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) {
					item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
				}
				if(item!=null) {
					items[i].gameObject.SetActive(true);
					if(items[i].spriteName != item.altasName) {
						items[i].spriteName = item.altasName;
					}
				}

				// The lock check comes after the item check, so a locked slot shows "lock" even
				// when it holds an item id.
				if(slot.unlockState <= 0) {
					items[i].gameObject.SetActive(true);
					if(items[i].spriteName != "lock") {
						items[i].spriteName = "lock";
					}
				}
				else if(item == null) {
					items[i].gameObject.SetActive(true);
					items[i].spriteName = "empty";
				}

				Debug.Log("slot.unlockState:" + slot.unlockState);
				// An empty slot gets a count of -1. An equipped item gets its pack count from
				// getPackItemNum.
				if(item == null) {
					itemsNumController[i].setNum(-1);
				}
				else {
					itemsNumController[i].setNum(GameSetting.GetInstance().getPackItemNum(item.id));
				}

			}
		}
		topBar.SendMessage("updateUserInfo");
	}

	//装备手雷
	public void updateGrenadeSprites() {
		var slot = GameSetting.GetInstance().playerConfiguration.grenade;
		
		// The grenade slot's id is matched against the three grenade kinds. An unknown or empty id
		// shows "empty" with a count of -1.
		if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.normalGrenade.altasName;
		}
		else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.highGrenade.altasName;
		}
		else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.burnGrenade.altasName;
		}
		else {
			greneradeNumController.setNum(-1);
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = "empty";
		}
		topBar.SendMessage("updateUserInfo");
	}

	/// <summary>
	/// Both the grenade icon and the cells are redrawn so the cell for the newly equipped grenade
	/// shows its new state.
	/// </summary>
	public void OnEquipGrenade(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance ().equipGrenade (item);
		updateGrenadeSprites ();
		UpdateDataInTable ();
	}
	
	//装备角色
	public void updateCharacterSprites() {
		// Bullet proof and glove resolve their stored id through GameSetting lookups, and an
		// unknown id shows "empty". Golden clip and golden bullet count as equipped whenever their
		// stored id is non-empty, and they show the single configured item's sprite.
		var bulletProof = GameSetting.GetInstance ().bulletProofWithId (GameSetting.GetInstance ().playerConfiguration.bulletProof.itemId);
		if (bulletProof != null) {
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = bulletProof.altasName;
		}
		else {
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = "empty";
		}

		var glove = GameSetting.GetInstance ().gloveWithId (GameSetting.GetInstance ().playerConfiguration.glove.itemId);
		if (glove != null) {
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = glove.altasName;
		}
		else {
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = "empty";
		}
		
		if (GameSetting.GetInstance ().playerConfiguration.goldenClip.itemId.Length > 0) {
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = GameSetting.GetInstance ().weaponConfiguration.goldenClip.altasName;
		}
		else {
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = "empty";
		}
		
		if (GameSetting.GetInstance ().playerConfiguration.goldenBullet.itemId.Length > 0) {
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = GameSetting.GetInstance ().weaponConfiguration.goldenBullet.altasName;
		}
		else {
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = "empty";
		}
		
		topBar.SendMessage("updateUserInfo");
	}	

	/// <summary>
	/// Opens the character item buy dialog the same way OnBuyItems does, then redraws the top bar
	/// and the grid.
	/// </summary>
	public void OnBuyCharacter(WeaponConfiguration.ShopItem item) {
		Debug.Log ("OnBuyCharacter");
		var p = Instantiate (characterBuyConfirm, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
		p.parent = CameraObject;
		p.localScale = new Vector3 (1, 1, 1);
		p.localPosition = new Vector3 (0, 0, -5);
		p.GetComponent<ShopCharacterBuyConfirm> ().item = item;
		p.GetComponent<ShopCharacterBuyConfirm> ().updateGameObject = this.gameObject;
		p.GetComponent<ShopCharacterBuyConfirm> ().updateData();
		topBar.SendMessage ("updateUserInfo");
		UpdateDataInTable ();
	}
	
	public void OnEquipCharacter(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance ().equipCharacter (item);
		updateCharacterSprites ();
		topBar.SendMessage ("updateUserInfo");
		UpdateDataInTable ();
	}

	/// <summary>
	/// The left side of the compare view is the weapon equipped in the focused slot: the main
	/// weapon when mainWeaponSlot has focus, otherwise the second weapon. The right side is the
	/// candidate weapon from the cell.
	/// </summary>
	public void ShowCompare(UserWeapon weapon) {
		UserWeapon w;
		if (lastForceSlotName == "mainWeaponSlot") {
			w = GameSetting.GetInstance().mainWeapon;
		} else {
			w = GameSetting.GetInstance().secondWeapon;
		}
		var p = Instantiate (compareGameObject) as GameObject;
		p.transform.parent = CameraObject;
		p.transform.localScale = new Vector3(1, 1, 1);
		p.transform.localPosition = new Vector3(0, 0 ,-3);
		p.GetComponent<EquipWeaponCompareManager>().leftWeapon = w;
		p.GetComponent<EquipWeaponCompareManager>().rightWeapon = weapon;
		p.GetComponent<EquipWeaponCompareManager>().UpdateData();


	}

	/// <summary>
	/// Opens the dialog for the given resource and gives it this object as pushNotificationObject.
	/// </summary>
	public void ShowLuckOfMoney(Resource r) {
		var p = Instantiate (luckOfMoneyGameObject) as GameObject;
		p.transform.parent = CameraObject;
		p.transform.localPosition = new Vector3 (0, 0, -10);
		p.transform.localScale = new Vector3 (1, 1, 1);
		p.GetComponent<LuckOfMoneyController> ().pushNotificationObject = this.gameObject;
		p.GetComponent<LuckOfMoneyController> ().resource = r;
		p.GetComponent<LuckOfMoneyController> ().updateData();
	}

	/// <summary>
	/// Opens the shop scene asynchronously and passes "bank" through
	/// LevelController.transmitObject.
	/// </summary>
	public void OnPushToBankLuckOfMoney() {
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevelAsync ("shop");
		topBar.GetComponent<TopBarLogic>().showLoading();
	}

	/// <summary>
	/// Same as OnPushToBankLuckOfMoney but passes "bank_cash" and loads the shop scene with
	/// loadLevel, not asynchronously.
	/// </summary>
	public void OnPushToBankLuckOfMoneyCash() {
		LevelController.GetInstance ().transmitObject = "bank_cash";
		LevelController.GetInstance ().loadLevel ("shop");
		topBar.GetComponent<TopBarLogic>().showLoading();
	}

	/// <summary>
	/// Takes the index that SetForceSlot gave the unlock dialog. 0 or more is an item slot, and the
	/// name is rebuilt as "item{index+1}Slot", so index 1 gives "item2Slot". -1 is the second
	/// weapon slot, whose icon is redrawn first so it no longer shows "lock". Neither slot can
	/// already have focus, because a locked slot never gets it, so SetForceSlot does not stop at
	/// its early return.
	/// </summary>
	public void updateUnlockItemSlotForce(int index) {
		if (index >= 0) {
			SetForceSlot(itemSlots[index], "item" + (index +1) +"Slot");
		} else {
			resetWeaponSlotSprite();
			SetForceSlot (secondWeaponSlot, "secondWeaponSlot");
		}
	}

	/// <summary>
	/// Hands the item to GameSetting.tryEquipCharacter and redraws the character icons and the top
	/// bar; the grid cells are not refreshed here.
	/// </summary>
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance().tryEquipCharacter (item);
		updateCharacterSprites ();
		topBar.SendMessage ("updateUserInfo");
	}
}
