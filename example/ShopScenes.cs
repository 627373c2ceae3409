// The shop scenes as their scene files would hold them: the weapon screen and its Christmas twin, the equipment
// screen, the shop and bank, the lucky wheel, the Christmas shop, the slot machine and the casino table. Each holds
// its root script, the widgets and prefabs its inspector fields point at, the top bar, and buttons (UIButtonMessage)
// sending the messages NGUI's buttons send. Shared by the example and the tests.
using System.Reflection;
using UnityEngine;
using UnityHost;
using static MapScene;
using Object = UnityEngine.Object;

public static class ShopScenes
{
	// Builds the scene if it is one of the shops'.
	public static bool Build(string scene)
	{
		// Returns false, building nothing, for a scene not listed here; the names are
		// case-sensitive.
		if (scene == "weapon") Weapon<WeaponManagerLogic>();
		else if (scene == "ChrisWeapon") ChrisWeapon();
		else if (scene == "Equip") Equip();
		else if (scene == "shop") Shop();
		else if (scene == "Spinner") Spinner();
		else if (scene == "ChrisShop") ChrisShop();
		else if (scene == "slot") Slot();
		else if (scene == "CasinoTable") CasinoTable();
		else return false;
		return true;
	}

	static Transform Root()
	{
		return Go("UI Root", null).AddComponent<UIRoot>().transform;
	}

	// MapScene.Wire, with the shop screens' small UI parts for the fields left empty.
	static T Wire<T>(T c, params string[] buttons) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			System.Type t = f.FieldType;
			// A field already holding an object is left alone; a non-Object field reads as empty
			// here but matches none of the types below, so it is left too.
			if ((f.GetValue(c) as Object) != null) continue;
			// UICalcExpression parts are added bare, while WeaponResourceLabel and
			// EuiqpItemNumController parts go through this Wire again, filling their own empty
			// fields the same way.
			if (t == typeof(UICalcExpression)) f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
			else if (t == typeof(WeaponResourceLabel) || t == typeof(EuiqpItemNumController)) f.SetValue(c, Wire(Go(f.Name, c.transform).AddComponent(t)));
			else if (t == typeof(WeaponDamageAnimation))
			{
				GameObject g = Go(f.Name, c.transform);
				g.AddComponent<UILabel>().text = "0";
				f.SetValue(c, g.AddComponent<WeaponDamageAnimation>());
			}
		}
		// Runs first, so MapScene.Wire receives these fields already filled.
		return MapScene.Wire(c, buttons);
	}
	static T Popup<T>(string name, params string[] buttons) where T : Component { return Wire(Prefab<T>(name), buttons); }
	// A popup with no script of its own: its Close button hides it.
	static void Closes(GameObject popup)
	{
		// The button sends no message; on click NGUI's UIButtonActivate sets target active to
		// state, here false.
		UIButtonActivate close = Button(popup.transform, "Close", null, null).AddComponent<UIButtonActivate>();
		close.target = popup;
		close.state = false;
	}

	// "weapon" (and "ChrisWeapon" with T = ChrisWeaponManagerLogic): the weapon list, the selected weapon's stats,
	// buy/upgrade, equip and ammo buttons, the 3D preview and the popups.
	static T Weapon<T>() where T : WeaponManagerLogic
	{
		Transform ui = Root();
		// The object is named "WeaponManagerLogic" for the Christmas subclass too.
		T w = Add<T>(ui, "WeaponManagerLogic");
		w.root = ui.GetComponent<UIRoot>();
		w.topBar = TopBar(ui).gameObject;
		w.tablePanel = Add<UIPanel>(ui, "table");
		w.tableCellParent = Add<UIGrid>(w.tablePanel.transform, "grid");
		// One preview model per weapon in GameSetting, in the same order and named after it.
		w.weaponUI3DController = Preview(ui, System.Array.ConvertAll(GameSetting.GetInstance().weapons, x => x.name));
		w.weaponTableCell = Wire(Prefab<WeaponScenTableCell>("WeaponCell")).transform;
		w.weaponBuyConfirm = Popup<WeaponBuyConfirmLogic>("WeaponBuyConfirm", "OnConfirm", "OnClose").transform;
		w.chooseEquipWeaponIndex = Popup<ChooseEquipIndexController>("ChooseEquipIndex", "OnSelectLeft", "OnSelectRight", "OnClose").transform;
		w.luckOfMoneyGameObject = Luck();
		w.unlockRightWeaponSlotGameObject = Popup<UnlockItemConfirm>("UnlockSlot", "OnConfirm", "OnClose").gameObject;
		w.weaponFlyingAmmo = Wire(Prefab<WeaponFlyingAmmoController>("FlyingAmmo")).gameObject;
		w.unlockWord = Add<UILabel>(w.transform, "unlockWord").gameObject;
		w.upgradeBuyBtn = Button(w.transform, "upgradeBuyBtn", w.gameObject, "OnUpgradeBuy");
		w.equipBtn = Button(w.transform, "equipBtn", w.gameObject, "OnEquip");
		w.ammoBtnObj = Button(w.transform, "ammoBtn", w.gameObject, "OnBuyAmmo");
		w.ammoBtnObj.AddComponent<BoxCollider>();
		// Called last, so its own pass skips every field set above.
		return Wire(w);
	}

	// The 3D preview: one model per weapon, each turning and firing (WeaponUIRotationAndFire) its gun.
	static WeaponUI3DController Preview(Transform parent, params string[] names)
	{
		Camera cam = Add<Camera>(parent, "Camera3D");
		// Camera.main resolves to this camera through the tag.
		cam.tag = "MainCamera";
		WeaponUI3DController p = Add<WeaponUI3DController>(parent, "weapon3D");
		p.camera = cam;
		p.sparkObject = Host.Prefab("spark");
		// One shell prefab is shared by every gun; its Rigidbody and BoxCollider give copies of it
		// physics.
		GameObject shell = Host.Prefab("shell");
		shell.AddComponent<ShellEjection>();
		shell.AddComponent<Rigidbody>();
		shell.AddComponent<BoxCollider>();
		p.weaponObjs = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject model = p.weaponObjs[i] = Go(names[i], p.transform);
			model.SetActive(false);
			GameObject gun = Go("gun", model.transform);
			Clip(gun, "Fire");
			WeaponUIWeaponController w = gun.AddComponent<WeaponUIWeaponController>();
			w.fireSnd = Host.Sound("shot_" + names[i], 0.2f);
			w.shellPrefab = shell;
			w.shellEjectPosition = Go("eject", gun.transform).transform;
			w.muzzleFlash = Add<MeshRenderer>(gun.transform, "muzzle");
			model.AddComponent<WeaponUIRotationAndFire>();
			model.AddComponent<WeaponUIBlink>();
			Clip(model, "Blink");
		}
		return p;
	}

	// An Animation holding its own clip (a zero-length one: no model to pose).
	static void Clip(GameObject g, string name)
	{
		Animation a = g.AddComponent<Animation>();
		// AddClip registers the clip under name, so Play(name) finds it; playAutomatically false
		// keeps it from playing on start.
		a.clip = new AnimationClip();
		a.clip.name = name;
		a.AddClip(a.clip, name);
		a.playAutomatically = false;
	}

	// "ChrisWeapon": the weapon screen with the Christmas weapons, priced in Christmas items.
	static void ChrisWeapon()
	{
		ChrisWeaponManagerLogic w = Weapon<ChrisWeaponManagerLogic>();
		w.chrisWeaponResourceItem = new ChrisWeaponResourceItem[3];
		for (int i = 0; i < 3; i++) w.chrisWeaponResourceItem[i] = Wire(Add<ChrisWeaponResourceItem>(w.transform, "cost" + i));
		// luckItem is read only after Weapon<T> has run its final Wire; it starts hidden and its
		// Close button hides it again.
		Closes(w.luckItem);
		w.luckItem.SetActive(false);
		Button(w.transform, "shopBtn", w.gameObject, "OnShop");
	}

	// "Equip": the slot frames (each takes clicks) around the table of cells, and "PlayerTutorials".
	static void Equip()
	{
		Transform ui = Root();
		EquipManagerLogic e = Add<EquipManagerLogic>(ui, "EquipManagerLogic");
		e.CameraObject = ui;
		e.topBar = TopBar(ui).gameObject;
		e.panel = Add<UIPanel>(ui, "panel");
		e.table = Add<UIGrid>(e.panel.transform, "table");
		e.scrollBar = Add<UIScrollBar>(ui, "scrollBar");
		foreach (string f in new[] { "mainWeaponSlot", "secondWeaponSlot", "item1Slot", "item2Slot", "item3Slot", "item4Slot", "grenadeSlot", "bulletProofSlot", "gloveSlot", "goldenClipSlot", "goldenBulletSlot" })
		{
			// Each frame is a direct child of the root named as in this list; Transform.Find below
			// looks them up by these names, so they must match.
			EquipItemFrame frame = Add<EquipItemFrame>(ui, f);
			frame.manager = e;
			frame.gameObject.AddComponent<UISprite>();
		}
		// Find returns null for a missing child, and .gameObject would then throw.
		e.defaultForceGameObject = ui.Find("mainWeaponSlot").gameObject;
		e.secondWeaponSlot = ui.Find("secondWeaponSlot").gameObject;
		e.itemSlots = new GameObject[4];
		e.items = new UISprite[4];
		e.itemsNumController = new EuiqpItemNumController[4];
		for (int i = 0; i < 4; i++)
		{
			// i from 0 to 3 gives "item1Slot" to "item4Slot".
			e.itemSlots[i] = ui.Find("item" + (i + 1) + "Slot").gameObject;
			e.items[i] = Add<UISprite>(e.itemSlots[i].transform, "icon");
			e.itemsNumController[i] = Wire(Add<EuiqpItemNumController>(e.itemSlots[i].transform, "num"));
		}
		e.buyConfirmObject = Popup<BuyConfirmLogic>("BuyConfirm", "OnBuy", "OnClose").transform;
		e.itemBuyConfirm = Popup<ShopItemBuyConfirm>("ItemBuy", "OnConfirm", "OnClose").transform;
		e.unlockItemSlotConfirm = Popup<UnlockItemConfirm>("UnlockSlot", "OnConfirm", "OnClose").transform;
		e.characterBuyConfirm = Popup<ShopCharacterBuyConfirm>("CharacterBuy", "OnConfirm", "OnClose").transform;
		// Weapon cells: the right button (named by the cell for its state: equip, buy or unlock), compare, into the
		// weapon screen.
		EquipTableWeaponCell weapon = Prefab<EquipTableWeaponCell>("WeaponCell");
		weapon.rightBtn = Button(weapon.transform, "rightBtn", weapon.gameObject, "OnEquipOrBuy");
		weapon.rightBtn.AddComponent<UIButtonPressState>();
		weapon.compareBtn = Button(weapon.transform, "compareBtn", weapon.gameObject, "OnShowCompare");
		e.weaponCell = Wire(weapon, "OnIntoWeaponView").gameObject;
		EquipCharacterCell character = Prefab<EquipCharacterCell>("CharacterCell");
		GameObject btn = Button(character.transform, "btn", character.gameObject, "OnBuyOrEquip");
		btn.AddComponent<UIButtonPressState>();
		character.btnSprite = Add<UISprite>(btn.transform, "btnSprite");
		e.characterCell = Wire(character).gameObject;
		EquipTableItemCell item = Prefab<EquipTableItemCell>("ItemCell");
		item.equipBtnObject = Button(item.transform, "equipBtn", item.gameObject, "OnEquip");
		e.itemCell = Wire(item, "OnBuy").gameObject;
		e.compareGameObject = Popup<EquipWeaponCompareManager>("Compare", "OnClose").gameObject;
		e.luckOfMoneyGameObject = Luck();
		Wire(e);
		BattleScene.Tutorials(null); // the new player's steps on this screen
	}

	// "shop": the character, item and bank tabs over one grid of cells; a bank cell's Buy asks the store.
	static void Shop()
	{
		Transform ui = Root();
		ShopManagerLogic s = Add<ShopManagerLogic>(ui, "ShopManagerLogic");
		s.topBar = TopBar(ui);
		s.panel = Add<UIPanel>(ui, "panel");
		s.grid = Add<UIGrid>(s.panel.transform, "grid");
		s.grid.cellHeight = 100;
		ShopCharacterCell character = Prefab<ShopCharacterCell>("CharacterCell");
		character.btn = Button(character.transform, "btn", character.gameObject, "OnBuy");
		s.characterCell = Wire(character).transform;
		ShopItemCell item = Prefab<ShopItemCell>("ItemCell");
		item.buyBtn = Button(item.transform, "buyBtn", item.gameObject, "OnBuy");
		s.itemCell = Wire(item).transform;
		s.bankCell = Wire(Prefab<ShopBankItemCell>("BankCell"), "OnBuy").transform;
		s.shopCharacterBuyConfirm = Popup<ShopCharacterBuyConfirm>("CharacterBuy", "OnConfirm", "OnClose").transform;
		s.shopItemBuyConfirm = Popup<ShopItemBuyConfirm>("ItemBuy", "OnConfirm", "OnClose").transform;
		s.shopBankBuyConfirm = Popup<ShopBankBuyConfirm>("BankBuy").transform;
		s.camera = ui;
		s.luckOfMoneyGameObject = Luck();
		s.characterBtnSprite = Add<UISprite>(s.transform, "characterBtn");
		s.itemsBtnSprite = Add<UISprite>(s.transform, "itemsBtn");
		s.bankBtnSprite = Add<UISprite>(s.transform, "bankBtn");
		Message(s.characterBtnSprite.gameObject, s.gameObject, "OnCharacter");
		Message(s.itemsBtnSprite.gameObject, s.gameObject, "OnItems");
		Message(s.bankBtnSprite.gameObject, s.gameObject, "OnBank");
		// firstPurchaseBonusObject is not set in this method, so it is hidden only after Wire(s).
		Wire(s).firstPurchaseBonusObject.SetActive(false);
	}

	// "Spinner": eight slots round the wheel, the spin and shuffle buttons, the prize popup.
	static void Spinner()
	{
		Transform ui = Root();
		SpinnerManager s = Add<SpinnerManager>(ui, "SpinnerManager");
		// 2 × index: 0 at index 0 up to 14 at index 7, eight entries.
		s.spinCost = new[] { 0, 2, 4, 6, 8, 10, 12, 14 };
		s.uicamera = Add<UICamera>(ui, "Camera");
		s.topBar = TopBar(ui);
		s.slotList = new SpinnerSlot[8];
		for (int i = 0; i < 8; i++) s.slotList[i] = Wire(Add<SpinnerSlot>(s.transform, "slot" + i));
		s.rotationItem = Add<SpinnerRotationItem>(s.transform, "wheel");
		s.rotationItem.spinnerManager = s;
		s.rotationItem.maxSpeed = s.rotationItem.upAccelerated = 720;
		s.rotationItem.n = 3;
		s.prizeGameObject = Popup<SpinnerPriceController>("Prize", "OnClose").gameObject;
		s.luckOfMoneyGameObject = Luck();
		s.popupParent = ui;
		Wire(s, "OnSpin", "OnShuffle");
	}

	// "ChrisShop": the gift box and the Christmas goods; its popups are inactive copies in the scene, cloned when shown.
	static void ChrisShop()
	{
		Transform ui = Root();
		ChrisShopViewController c = Add<ChrisShopViewController>(ui, "ChrisShop");
		c.ct = Wire(Add<ChrisTopBarViewController>(ui, "TopBar"), "OnBack", "OnFreeGold");
		c.ct.loadingObject.SetActive(false);
		ChrisGiftBoxViewController gift = Wire(Add<ChrisGiftBoxViewController>(ui, "giftBox"), "OnClose");
		gift.itemObject = Wire(Add<ChrisGiftResourceItem>(gift.transform, "item")).gameObject;
		ChrisItemBoxViewController item = Wire(Add<ChrisItemBoxViewController>(ui, "itemBox"), "OnClose");
		item.itemObject = Wire(Add<ChrisGiftResourceItem>(item.transform, "item")).gameObject;
		c.gbox = gift.gameObject;
		c.ibox = item.gameObject;
		c.gWeaponSign = Wire(Add<ChrisShopGiftWeapon>(ui, "giftWeapon"), "OnBuy", "OnClose").gameObject;
		LuckOfMoneyController luck = Wire(Add<LuckOfMoneyController>(ui, "luckOfMoney"), "OnConfirm", "OnClose", "OnFreeGold");
		c.luckOfMoneyGameObject = luck.gameObject;
		Wire(c, "OnBuyGift", "OnBuyGoldArmor", "OnBuyGoldClip", "OnBuyGoldBullets", "OnBuyFake", "OnBuyTime", "OnWeapon");
		// luckOfItemObject is not set in this method; Closes reaches it only after Wire(c).
		Closes(c.luckOfItemObject);
		// Switched off last, after every Wire and Closes call has reached them.
		foreach (GameObject g in new[] { gift.itemObject, item.itemObject, c.gbox, c.ibox, c.gWeaponSign, c.luckOfMoneyGameObject, c.luckOfItemObject }) g.SetActive(false);
	}

	// "slot": three reels of sprites, each started by its button. The reels move in world units (SlotGrid), so they
	// stand outside the scaled UI root.
	static void Slot()
	{
		Transform ui = Root();
		TopBar(ui);
		SlotController slot = Add<SlotController>(ui, "SlotController");
		slot.spinItem = Host.Prefab("spinItem");
		slot.spinItem.AddComponent<UISprite>();
		UIGrid[] reels = new UIGrid[3];
		for (int i = 0; i < 3; i++)
		{
			// Index 0 to 2 gives leftGrid, midGrid, rightGrid, in the order of the fields set
			// below.
			reels[i] = Add<UIGrid>(null, new[] { "leftGrid", "midGrid", "rightGrid" }[i]);
			reels[i].arrangement = UIGrid.Arrangement.Vertical;
			reels[i].cellHeight = 100;
			// Linear from 1200 at time 0 to 0 at time 1: at time 0.5 the curve reads 600.
			reels[i].gameObject.AddComponent<SlotGrid>().speedCurve = AnimationCurve.Linear(0, 1200, 1, 0);
		}
		slot.leftGrid = reels[0];
		slot.midGrid = reels[1];
		slot.rightGrid = reels[2];
		Wire(slot, "OnSpinLeft", "OnSpinMid", "OnSpinRight", "OnBack");
	}

	// "CasinoTable": the wheel and its spin button.
	static void CasinoTable()
	{
		Transform ui = Root();
		TopBar(ui);
		CasinoTableController table = Add<CasinoTableController>(ui, "CasinoTable");
		table.casinoTableSpinItem = Add<CasinoTableSpinItem>(ui, "wheel");
		Wire(table, "OnSpin");
	}
}
