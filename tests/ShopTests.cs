// Issue 6: the shops. Each screen is built as the example builds its scene (example/ShopScenes.cs) and driven by frames
// and the messages NGUI's buttons send.
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test sets up a saved player, loads screens through LevelController and the host's scene
/// builder, and drives them with clicks and frames. The shared gs, pc and cfg are re-read after
/// every Reload.
/// </summary>
public class ShopTests
{
	// A saved player past the tutorial (level 4 at 600 experience), loaded as the game starts.
	static void Player(int gold, int cash, int experience = 600)
	{
		// Random.seed is fixed after the save, so draws made by the screens, such as the spinner
		// and the gift box, repeat from run to run.
		NewGame();
		pc.tutorialsState = 49;
		pc.resource = new Resource(gold, cash);
		pc.experience = experience;
		pc.missionPrecess[0] = pc.missionPrecess[1] = true;
		gs.save();
		Random.seed = 6;
		Reload();
		// The scene builder fills each loaded level with the example's screen objects. Clearing
		// errors lets a test assert that its own steps logged none.
		Host.sceneBuilder = scene => ShopScenes.Build(scene);
		Host.errors.Clear();
	}

	static T Load<T>(string scene) where T : Component
	{
		// Two frames run after the load so the requested scene is in place before the component is
		// looked up.
		LevelController.GetInstance().loadLevel(scene);
		Host.RunFrames(2);
		return Find<T>();
	}

	/// <summary>
	/// Returns null when no such component exists, which tests use to check that a popup did not
	/// open.
	/// </summary>
	static T Find<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }
	static void Click(Component c, string message) { c.gameObject.SendMessage(message); }
	static void Click(GameObject g, string message) { g.SendMessage(message); }

	/// <summary>
	/// Weapon names in the order the screen's table lists its cells.
	/// </summary>
	static string[] Listed(WeaponManagerLogic w)
	{
		return System.Array.ConvertAll(w.tableCellParent.GetComponentsInChildren<WeaponScenTableCell>(), c => c.weapon.name);
	}
	static WeaponScenTableCell Cell(WeaponManagerLogic w, string weapon)
	{
		// Returns the first cell showing that weapon, or null if the screen does not list it.
		return System.Array.Find(w.tableCellParent.GetComponentsInChildren<WeaponScenTableCell>(), c => c.weapon.name == weapon);
	}

	// Job 1
	[Fact]
	public void WeaponScreenSelectsBuysAndEquipsAWeapon()
	{
		// With 10000 cash, Sniper's 6000 price leaves 4000 after the confirm.
		Player(50, 10000);
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Assert.Equal(new[] { "M4", "Sniper", "SVD", "electricSaw" }, Listed(w));
		Assert.Equal("M4", w.nameSprite.spriteName);
		Assert.Equal("1", w.equipedLabel.text);
		Assert.Equal("150", w.restAmmoLabel.text);

		Click(Cell(w, "Sniper"), "OnClick");
		Host.Frame();
		Assert.Equal(gs.wordManager.GetWord("desc_Sniper"), w.description.text);
		// An unowned weapon shows the buy label and its cash price, and selecting it shows its 3D
		// model (index 1) instead of M4's.
		Assert.Equal("buyWord", w.upgradeBuyBtnLabel.spriteName);
		Assert.Equal("6000", w.weaponResourceLabel.num.text);
		Assert.True(w.weaponUI3DController.weaponObjs[1].activeSelf);
		Assert.False(w.weaponUI3DController.weaponObjs[0].activeSelf);

		Click(w, "OnUpgradeBuy");
		WeaponBuyConfirmLogic confirm = Find<WeaponBuyConfirmLogic>();
		Assert.Equal("Are you sure to buy?", confirm.description.text);
		Click(confirm, "OnConfirm");
		Host.Frame();
		Assert.Equal(new Resource(50, 4000), pc.resource);
		Assert.Equal(0, gs.weaponWithName("Sniper").level);

		// Choosing the left slot makes Sniper the main weapon. The equipped count stays "1"
		// because the right slot is still locked.
		Click(Find<ChooseEquipIndexController>(), "OnSelectLeft");
		Host.Frame();
		Assert.Equal("Sniper", Find<ChooseEquipIndexController>().leftSprite.spriteName);
		Assert.Equal("1", w.equipedLabel.text);
		Reload();
		Assert.Equal("Sniper", gs.mainWeapon.name);
		Assert.Equal(0, gs.weaponWithName("Sniper").level);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ChristmasWeaponsShowOnlyWhenOwnedOrInSeasonAndAreBoughtOnTheirOwnScreen()
	{
		Player(50, 10000);
		// Owning a Christmas weapon lists it outside the season. With isChris set, all seven
		// weapons are listed.
		gs.addPackItem(new UserPack.PackItem(gs.weaponWithName("AK47_2").id, 90, 0));
		Reload();
		Assert.Equal(new[] { "M4", "Sniper", "SVD", "electricSaw", "AK47_2" }, Listed(Load<WeaponManagerLogic>("weapon")));
		gs.isChris = true;
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Assert.Equal(7, Listed(w).Length);
		// The Christmas weapon is not bought through the confirm popup. Instead the screen shows
		// loading, hands the weapon over in transmitObject, and the next frame loads ChrisWeapon.
		Click(Cell(w, "zuolun_2"), "OnClick");
		Click(w, "OnUpgradeBuy");
		Assert.Null(Find<WeaponBuyConfirmLogic>());
		Assert.True(w.topBar.GetComponent<TopBarLogic>().loadingObject.activeSelf);
		Assert.Equal("zuolun_2", ((UserWeapon)LevelController.GetInstance().transmitObject).name);
		Host.Frame();
		Assert.Equal("ChrisWeapon", Application.loadedLevelName);
	}

	[Fact]
	public void AWeaponThePlayerCannotPayForLeadsToTheBank()
	{
		// SVD is still locked at this level, so the button offers an unlock for 60 gold, which the
		// player's 50 cannot cover.
		Player(50, 100);
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Click(Cell(w, "SVD"), "OnClick");
		Host.Frame();
		Assert.Equal("unlock", w.upgradeBuyBtnLabel.spriteName);
		Assert.Equal("gold", w.weaponResourceLabel.resourceSign.spriteName);
		Click(w, "OnUpgradeBuy");
		Assert.Equal("Are you sure to unlock?", Find<WeaponBuyConfirmLogic>().description.text);
		Assert.Equal("60", Find<WeaponBuyConfirmLogic>().priceLabel.text);
		Confirm<WeaponBuyConfirmLogic>();
		Assert.Equal(new Resource(50, 100), pc.resource);
		Assert.Equal(-1, gs.weaponWithName("SVD").level);
		LuckOfMoneyController luck = Find<LuckOfMoneyController>();
		Assert.Equal("You don't have enough gold!", luck.word.text);
		Assert.Equal("60", luck.numLabel.text);
		// Confirming the shortfall popup opens the shop on its bank tab, with six bank cells and
		// nothing left in transmitObject.
		Click(luck, "OnConfirm");
		Host.RunFrames(2);
		ShopManagerLogic shop = Find<ShopManagerLogic>();
		Assert.Equal(ShopManagerLogic.Force.BAMK, shop.currentForce);
		Assert.Equal(6, shop.grid.GetComponentsInChildren<ShopBankItemCell>().Length);
		Assert.Null(LevelController.GetInstance().transmitObject);
	}

	[Fact]
	public void AmmoIsBoughtWithCashUnlessTheGoldenClipMakesItEndless()
	{
		Player(50, 1000);
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		// One ammo buy costs 60 cash and adds 90 rounds (150 to 240). The flying "+90" label is
		// gone 1.2 seconds later.
		Assert.Equal("60", w.ammoPriceLabel.text);
		Click(w, "OnBuyAmmo");
		Host.Frame();
		Assert.Equal(940, pc.resource.cash);
		Assert.Equal("240", w.restAmmoLabel.text);
		Assert.Equal("+90", Find<WeaponFlyingAmmoController>().label.text);
		Host.RunSeconds(1.2f);
		Assert.Null(Find<WeaponFlyingAmmoController>());
		// With 10 cash the buy is refused, ammo stays at 240, and the shortfall popup opens.
		pc.resource = new Resource(50, 10);
		Click(w, "OnBuyAmmo");
		Host.Frame();
		Assert.Equal(240, gs.mainWeapon.restAmmo);
		Assert.Equal("You don't have enough game cash!", Find<LuckOfMoneyController>().word.text);

		// With the golden clip equipped, the reopened screen shows endless ammo and disables the
		// ammo button's collider.
		pc.goldenClip.itemId = cfg.goldenClip.id;
		w = Load<WeaponManagerLogic>("weapon");
		Assert.Equal("~", w.restAmmoLabel.text);
		Assert.False(w.ammoBtnObj.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void UpgradingRaisesTheLevelUntilTheTopAndShowsItOnTheModel()
	{
		Player(50, 10000);
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		// The first upgrade of M4 costs 800, so 10000 becomes 9200. After 1.2 seconds the first
		// star is on and the spark effect sits under the model.
		Click(w, "OnUpgradeBuy");
		WeaponBuyConfirmLogic confirm = Find<WeaponBuyConfirmLogic>();
		Assert.Equal("Are you sure to upgrade?", confirm.description.text);
		Assert.Equal("800", confirm.priceLabel.text);
		Click(confirm, "OnConfirm");
		Host.RunSeconds(1.2f);
		Assert.Equal(9200, pc.resource.cash);
		Assert.Equal(1, gs.mainWeapon.level);
		Assert.Equal("star_on", w.weaponStarController.stars[0].spriteName);
		Assert.Equal("star_off", w.weaponStarController.stars[1].spriteName);
		Assert.NotNull(w.weaponUI3DController.transform.Find("spark(Clone)"));

		// Writing level 4 straight into the pack item and reloading puts M4 at its top level. The
		// upgrade button then hides, and a click opens no confirm.
		gs.GetPackItem(gs.mainWeapon.id).level = 4;
		gs.save();
		Reload();
		w = Load<WeaponManagerLogic>("weapon");
		Assert.False(w.upBtnObject.activeSelf);
		Assert.True(w.levelMaxObject.activeSelf);
		Click(w, "OnUpgradeBuy");
		Assert.Null(Find<WeaponBuyConfirmLogic>());
	}

	[Fact]
	public void TheRightSlotIsUnlockedForGoldBeforeAWeaponGoesIntoIt()
	{
		Player(15, 10000);
		// Owning Sniper without buying it on screen lets the test go straight to equipping.
		gs.addPackItem(new UserPack.PackItem(gs.weaponWithName("Sniper").id, 20, 0));
		Reload();
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Click(Cell(w, "Sniper"), "OnClick");
		Click(w, "OnEquip");
		// The right slot shows as locked. Choosing it opens an unlock for 10 gold, which takes 15
		// gold down to 5.
		Assert.Equal("lockWeapon", Find<ChooseEquipIndexController>().rightSprite.spriteName);
		Click(Find<ChooseEquipIndexController>(), "OnSelectRight");
		Host.Frame();
		UnlockItemConfirm unlock = Find<UnlockItemConfirm>();
		Assert.Equal("10", unlock.priceLabel.text);
		Assert.Null(gs.secondWeapon);
		Click(unlock, "OnConfirm");
		Host.Frame();
		Assert.Equal(5, pc.resource.gold);
		Assert.Equal(1, pc.rightWeapon.unlockState);
		ChooseEquipIndexController choose = Find<ChooseEquipIndexController>();
		Assert.Equal("empty", choose.rightBg.spriteName);
		Click(choose, "OnSelectRight");
		Assert.Equal("Sniper", gs.secondWeapon.name);
		Assert.Equal("2", w.equipedLabel.text);
		// Putting Sniper in the left slot, while it already holds the right, swaps it with M4. The
		// reload keeps that swap and the unlocked slot.
		Click(choose, "OnSelectLeft");
		Assert.Equal("Sniper", gs.mainWeapon.name);
		Assert.Equal("M4", gs.secondWeapon.name);
		Reload();
		Assert.Equal("M4", gs.secondWeapon.name);
		Assert.Equal(1, pc.rightWeapon.unlockState);
	}

	[Fact]
	public void ALockedRightSlotWithoutGoldOffersTheBankAndBackReturnsToTheLastScreen()
	{
		Player(5, 10000);
		// The map is loaded first so that Back from the weapon screen has a previous scene to
		// return to.
		LevelController.GetInstance().loadLevel("map");
		Host.Frame();
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Click(w, "OnEquip");
		Click(Find<ChooseEquipIndexController>(), "OnSelectRight");
		Host.Frame();
		// With 5 gold the unlock is refused and the popup asks for 10. Back still returns to the
		// map.
		Confirm<UnlockItemConfirm>();
		Assert.Equal(0, pc.rightWeapon.unlockState);
		Assert.Equal("10", Find<LuckOfMoneyController>().numLabel.text);
		Click(w, "OnBack");
		Host.Frame();
		Assert.Equal("map", Application.loadedLevelName);
	}

	/// <summary>
	/// Cells of whichever tab the shop's grid is showing.
	/// </summary>
	static T[] Cells<T>(ShopManagerLogic s) where T : Component { return s.grid.GetComponentsInChildren<T>(); }

	// Job 3
	[Fact]
	public void ShopSellsCharactersAndItemsAndItsBankOnlyAsksTheStore()
	{
		Player(100, 10000);
		ShopManagerLogic s = Load<ShopManagerLogic>("shop");
		Assert.True(s.firstPurchaseBonusObject.activeSelf);
		Assert.Equal("characterForce", s.characterBtnSprite.spriteName);
		// Cell 3 on the character tab is the first glove at 5000 cash. Buying it equips it, since
		// the glove slot is empty, and marks the cell acquired.
		ShopCharacterCell glove = Cells<ShopCharacterCell>(s)[3];
		Assert.Equal("5000", glove.priceLabel.text);
		Click(glove, "OnBuy");
		Confirm<ShopCharacterBuyConfirm>();
		Assert.Equal(new Resource(100, 5000), pc.resource);
		Assert.Equal(cfg.gloves[0].id, pc.glove.itemId);
		Assert.True(glove.acquiredSprite.gameObject.activeSelf);

		Click(s, "OnItems");
		// The item tab lists seven items. Item 1 costs 15 gold (100 to 85), and its cell then
		// shows 5 owned.
		ShopItemCell high = Cells<ShopItemCell>(s)[1];
		Assert.Equal(7, Cells<ShopItemCell>(s).Length);
		Assert.Equal("15", high.priceLabel.text);
		Click(high, "OnBuy");
		Confirm<ShopItemBuyConfirm>();
		Assert.Equal(85, pc.resource.gold);
		Assert.Equal("5", high.numLabel.text);

		Click(s, "OnBank");
		ShopBankItemCell[] bank = Cells<ShopBankItemCell>(s);
		Assert.Equal("1.99", bank[0].buyMoneyLabel.text);
		Assert.Equal("*20", bank[0].label.text);
		Assert.Equal("*35,000", bank[4].label.text);
		// Clicking a bank cell only sends purchasePay to the Android side, and the resource stays
		// the same. Payment arrives through OnPaySuccess, which credits 20 gold plus the 40 gold
		// first-purchase bonus: 85 + 60 = 145.
		Click(bank[0], "OnBuy");
		Host.RunFrames(3);
		Assert.Contains(Host.androidCalls, c => c.EndsWith(".purchasePay(gold_20)"));
		Assert.Equal(new Resource(85, 5000), pc.resource);
		Assert.False(pc.isRMBPlayer);
		gs.OnPaySuccess("gold_20");
		Assert.Equal(85 + 20 + 40, pc.resource.gold);
		Assert.True(pc.isRMBPlayer);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBankOpensWhereTheCallerSentThePlayerAndShowsTheServersDiscount()
	{
		Player(0, 0);
		pc.isRMBPlayer = true;
		// The caller asks for the bank through transmitObject. The shop opens on that tab, with
		// its panel moved to y 495, and it hides the first-purchase bonus from a player who has
		// already paid.
		LevelController.GetInstance().transmitObject = "bank_cash";
		ShopManagerLogic s = Load<ShopManagerLogic>("shop");
		Assert.Equal(ShopManagerLogic.Force.BAMK, s.currentForce);
		Assert.Equal("bankForce", s.bankBtnSprite.spriteName);
		Assert.Equal(495f, s.panel.transform.localPosition.y, 3);
		Assert.False(s.firstPurchaseBonusObject.activeSelf);

		Lantevan.Transport.FTAdSetting.cutoff = "1";
		// With the cut-off "1", a refreshed table shows the gold pack at 30 with the original 20
		// beside it, and credits 30.
		s.UpdateDataInTable();
		ShopBankItemCell gold = Cells<ShopBankItemCell>(s)[0];
		Assert.Equal("*30", gold.cutOffNowLabel.text);
		Assert.Equal("*20", gold.cutOffOriginalLabel.text);
		Assert.False(gold.label.gameObject.activeSelf);
		gs.OnPaySuccess("gold_20");
		Assert.Equal(30, pc.resource.gold);
		gs.OnPaySuccess("no_such_sku");
		Assert.Equal(30, pc.resource.gold);
		// The cut-off is a static setting, so it is put back to "ERROR" for the tests that follow.
		Lantevan.Transport.FTAdSetting.cutoff = "ERROR";
	}

	[Fact]
	public void AShopItemThePlayerCannotPayForSwitchesToTheBank()
	{
		// Item 1 costs 15 gold and the player has 2. The shortfall popup asks for 15, and
		// confirming it opens the bank with the source recorded as LUCKOFMONEY.
		Player(2, 0);
		ShopManagerLogic s = Load<ShopManagerLogic>("shop");
		Click(s, "OnItems");
		Click(Cells<ShopItemCell>(s)[1], "OnBuy");
		Confirm<ShopItemBuyConfirm>();
		Assert.Equal(2, pc.resource.gold);
		Assert.Equal(0, gs.getPackItemNum(cfg.highGrenade.id));
		LuckOfMoneyController luck = Find<LuckOfMoneyController>();
		Assert.Equal("15", luck.numLabel.text);
		Click(luck, "OnConfirm");
		Host.Frame();
		Assert.Equal(ShopManagerLogic.Force.BAMK, s.currentForce);
		Assert.Equal(GameSetting.BANK_SOURCE.LUCKOFMONEY, gs.bankSource);
	}

	/// <summary>
	/// Slot frames are siblings of the equipment screen, found under its parent by name.
	/// </summary>
	static GameObject Slot(EquipManagerLogic e, string frame) { return e.transform.parent.Find(frame).gameObject; }
	static T[] Table<T>(EquipManagerLogic e) where T : Component { return e.table.GetComponentsInChildren<T>(); }
	/// <summary>
	/// Clicks the first component of that type with the given button message, then runs one frame
	/// so the result shows.
	/// </summary>
	static void Confirm<T>(string message = "OnConfirm") where T : Component
	{
		Click(Find<T>(), message);
		Host.Frame();
	}

	// Job 2
	[Fact]
	public void EquipmentScreenBuysFiveOfAnItemAndEquipsItInTheChosenSlot()
	{
		// A new player sees four weapons, has M4 in the main slot, and has the second weapon and
		// second item slots locked. The main weapon frame starts selected.
		Player(100, 10000);
		EquipManagerLogic e = Load<EquipManagerLogic>("Equip");
		Assert.Equal(4, Table<EquipTableWeaponCell>(e).Length);
		Assert.Equal("M4", e.mainWeaponSprite.spriteName);
		Assert.Equal("lock", e.secondWeaponSprite.spriteName);
		Assert.Equal("lock", e.items[1].spriteName);
		Assert.Equal("equip_frame_selected", Slot(e, "mainWeaponSlot").GetComponent<UISprite>().spriteName);

		Click(Slot(e, "item1Slot"), "OnClick");
		Host.Frame();
		EquipTableItemCell health = Table<EquipTableItemCell>(e)[0];
		Assert.Equal("healthRecover", health.item.name);
		Click(health, "OnBuy");
		// From this screen the health item is sold in fives for 2500 cash (10000 to 7500).
		// Equipping it shows 5 in item slot 0 and hides the cell's equip button.
		Assert.Equal("2500", Find<ShopItemBuyConfirm>().priceLabel.text);
		Confirm<ShopItemBuyConfirm>();
		Assert.Equal(new Resource(100, 7500), pc.resource);
		Assert.Equal("5", health.numLabel.text);
		Click(health, "OnEquip");
		Assert.Equal("healthRecover", e.items[0].spriteName);
		Assert.Equal("5", e.itemsNumController[0].label.text);
		Assert.False(health.equipBtnObject.activeSelf);

		Click(Slot(e, "gloveSlot"), "OnClick");
		Host.Frame();
		EquipCharacterCell glove = Table<EquipCharacterCell>(e)[0];
		// Buying the first glove here costs 5000 and equips it, so after the reload 10000 - 2500 -
		// 5000 leaves 2500.
		Click(glove, "OnBuyOrEquip");
		Confirm<ShopCharacterBuyConfirm>();
		Assert.Equal("glove1", e.gloveSprite.spriteName);
		Assert.True(glove.equipedSign.gameObject.activeSelf);
		Reload();
		Assert.Equal(cfg.healthRecover.id, pc.itemSlots[0].itemId);
		Assert.Equal(5, gs.getPackItemNum(cfg.healthRecover.id));
		Assert.Equal(cfg.gloves[0].id, pc.glove.itemId);
		Assert.Equal(new Resource(100, 2500), pc.resource);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GrenadesAndArmourAreEquippedOneAtATime()
	{
		Player(100, 10000);
		// The player holds two normal grenades and no high grenades. The screen still lists three
		// grenades and shows the count of whichever grenade is equipped, so equipping the high
		// grenade shows "0".
		gs.rewardItems(cfg.normalGrenade, 2);
		gs.rewardItems(cfg.bulletProofs[0], 1);
		gs.rewardItems(cfg.bulletProofs[1], 1);
		EquipManagerLogic e = Load<EquipManagerLogic>("Equip");
		Click(Slot(e, "grenadeSlot"), "OnClick");
		Host.Frame();
		EquipTableItemCell[] grenades = Table<EquipTableItemCell>(e);
		Assert.Equal(3, grenades.Length);
		Click(grenades[0], "OnEquip");
		Assert.Equal("normalGrenade", e.grenadeSprite.spriteName);
		Assert.Equal("2", e.greneradeNumController.label.text);
		Click(grenades[1], "OnEquip");
		Assert.Equal(cfg.highGrenade.id, pc.grenade.itemId);
		Assert.Equal("0", e.greneradeNumController.label.text);

		Click(Slot(e, "bulletProofSlot"), "OnClick");
		Host.Frame();
		EquipCharacterCell[] armour = Table<EquipCharacterCell>(e);
		Assert.False(armour[0].isBuy);
		Assert.True(armour[2].isBuy);
		// Equipping one armour at a time moves the selection, and only the cell that is not
		// equipped keeps its button shown.
		Click(armour[1], "OnBuyOrEquip");
		Assert.Equal("bulletProof2", e.bulletProofSprite.spriteName);
		Click(armour[0], "OnBuyOrEquip");
		Assert.Equal(cfg.bulletProofs[0].id, pc.bulletProof.itemId);
		Assert.False(armour[0].btnSprite.transform.parent.gameObject.activeSelf);
		Assert.True(armour[1].btnSprite.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void WeaponsAreBoughtAndEquippedFromTheEquipmentScreenOnceTheirSlotIsOpen()
	{
		Player(12, 10000);
		EquipManagerLogic e = Load<EquipManagerLogic>("Equip");
		EquipTableWeaponCell sniper = Table<EquipTableWeaponCell>(e)[1];
		Assert.Equal("buy_btn", sniper.rightBtnBg.spriteName);
		// Sniper is bought from its cell for 6000 cash, and the cell's button then turns from buy
		// to equip.
		Click(sniper, "OnEquipOrBuy");
		Assert.Equal("6000", Find<BuyConfirmLogic>().price.text);
		Confirm<BuyConfirmLogic>("OnBuy");
		Assert.Equal(4000, pc.resource.cash);
		Assert.Equal("equip_btn", sniper.rightBtnBg.spriteName);

		// The locked second slot opens an unlock for 10 gold (12 to 2), with index -1 marking the
		// weapon slot. The selected frame moves to the second slot only once the unlock is paid.
		Click(Slot(e, "secondWeaponSlot"), "OnClick");
		Host.Frame();
		Assert.Equal("mainWeaponSlot", e.lastForceSlotName);
		UnlockItemConfirm unlock = Find<UnlockItemConfirm>();
		Assert.Equal(-1, unlock.index);
		Confirm<UnlockItemConfirm>();
		Assert.Equal(2, pc.resource.gold);
		Assert.Equal("secondWeaponSlot", e.lastForceSlotName);
		Assert.Equal("empty", e.secondWeaponSprite.spriteName);
		Click(Table<EquipTableWeaponCell>(e)[1], "OnEquipOrBuy");
		Assert.Equal("Sniper", e.secondWeaponSprite.spriteName);
		Assert.Equal("Sniper", gs.secondWeapon.name);

		// This button opens the weapon screen with that row's weapon selected.
		Click(Table<EquipTableWeaponCell>(e)[0], "OnIntoWeaponView");
		Host.RunFrames(2);
		Assert.Equal("M4", Find<WeaponManagerLogic>().currentSelectedWeapon.name);
	}

	[Fact]
	public void ItemSlotsUnlockInOrderAndAShortPurseLeadsToTheBank()
	{
		Player(0, 3500);
		EquipManagerLogic e = Load<EquipManagerLogic>("Equip");
		// Clicking the fourth item slot offers to unlock slot index 1, so slots unlock in order.
		// It costs 3000 of the 3500 cash, and the top bar shows the new 500 at once.
		Click(Slot(e, "item4Slot"), "OnClick");
		Host.Frame();
		UnlockItemConfirm unlock = Find<UnlockItemConfirm>();
		Assert.Equal(1, unlock.index);
		Assert.Equal("3000", unlock.priceLabel.text);
		Confirm<UnlockItemConfirm>();
		Assert.Equal(500, pc.resource.cash);
		Assert.Equal("500", Find<TopBarLogic>().cashLabel.text);
		Assert.Equal(1, pc.itemSlots[1].unlockState);
		Assert.Equal("item2Slot", e.lastForceSlotName);

		// The next slot costs 15 gold, which the player lacks. Closing that popup leaves
		// everything unchanged.
		Click(Slot(e, "item3Slot"), "OnClick");
		Host.Frame();
		Confirm<UnlockItemConfirm>();
		Assert.Equal(0, pc.itemSlots[2].unlockState);
		Assert.Equal("15", Find<LuckOfMoneyController>().numLabel.text);
		Confirm<LuckOfMoneyController>("OnClose");

		Click(Slot(e, "item2Slot"), "OnClick");
		// The health item's 2500 price is above the 500 cash left. Confirming the shortfall popup
		// loads the shop on its bank tab.
		Click(Table<EquipTableItemCell>(e)[0], "OnBuy");
		Confirm<ShopItemBuyConfirm>();
		Assert.Equal(500, pc.resource.cash);
		Click(Find<LuckOfMoneyController>(), "OnConfirm");
		Host.RunFrames(2);
		Assert.Equal("shop", Application.loadedLevelName);
		Assert.Equal(ShopManagerLogic.Force.BAMK, Find<ShopManagerLogic>().currentForce);
	}

	/// <summary>
	/// Returns how much of a prize the player holds. Names that start with cash or gold read the
	/// resource, except golden items. Any other name is matched against every ShopItem or ShopItem
	/// array field of WeaponConfiguration to give its pack count. The result is -1 when nothing
	/// matches.
	/// </summary>
	static int Has(string prize)
	{
		if (prize.StartsWith("cash")) return pc.resource.cash;
		if (prize.StartsWith("gold") && !prize.StartsWith("golden")) return pc.resource.gold;
		foreach (FieldInfo f in typeof(WeaponConfiguration).GetFields())
		{
			object v = f.GetValue(cfg);
			// A field that is not a ShopItem becomes a one-element array holding null, and the
			// null check below skips it.
			WeaponConfiguration.ShopItem[] items = v as WeaponConfiguration.ShopItem[] ?? new[] { v as WeaponConfiguration.ShopItem };
			foreach (WeaponConfiguration.ShopItem i in items) if (i != null && i.name == prize) return gs.getPackItemNum(i.id);
		}
		return -1;
	}
	static PlayerConfiguration.SpinnerItem[] Kept(string left, int count, params string[] taken)
	{
		// Builds an eight-slot wheel. The first taken.Length slots carry the given names and are
		// marked as already received, and each remaining slot is the prize left, with count. Every
		// slot has the same rate.
		PlayerConfiguration.SpinnerItem[] l = new PlayerConfiguration.SpinnerItem[8];
		for (int i = 0; i < 8; i++)
			l[i] = new PlayerConfiguration.SpinnerItem { name = i < taken.Length ? taken[i] : left, count = count, rate = 5000, hasReceived = i < taken.Length };
		return l;
	}

	// Job 4
	[Fact]
	public void LuckyWheelStopsOnAWeightedPrizeAndPaysIt()
	{
		Player(100, 1000);
		int task = (int)DailyTaskController.Type.PLAY_SPINNER;
		// Only the spinner task is drawn, starting at 0, so the spin can be seen adding one.
		pc.dailyTasks[task].isDailyTask = true;
		pc.dailyTasks[task].process = 0;
		SpinnerManager s = Load<SpinnerManager>("Spinner");
		PlayerConfiguration.SpinnerItem[] slots = pc.spinnerItemList;
		Assert.Equal(8, slots.Length);
		Assert.Equal(slots[5].name, s.slotList[5].sprite.spriteName);
		Assert.Equal("free", s.f2.spriteName);
		// The first spin is free, so gold stays 100. While the wheel turns, Back and mouse input
		// are off.
		Click(s, "OnSpin");
		Assert.Equal(100, pc.resource.gold);
		Assert.False(s.topBar.goBack);
		Assert.False(s.uicamera.useMouse);
		Host.RunSeconds(2f);
		Assert.NotEqual(SpinnerRotationItem.State.Static, s.rotationItem.state);
		Host.RunSeconds(5f);
		int i = s.currentIndex;
		// Eight slots share 360 degrees at 45 each, so the wheel's resting angle divided by 45
		// gives the index of the slot it stopped on.
		Assert.Equal(i, (int)(s.rotationItem.transform.localEulerAngles.z / 45f));
		SpinnerPriceController prize = Find<SpinnerPriceController>();
		Assert.Equal(slots[i].name, prize.sprite.spriteName);
		Assert.True(s.topBar.goBack);
		Assert.Equal(1, pc.dailyTasks[task].process);
		int had = Has(slots[i].name);
		// The prize is paid when its popup closes. That slot is then hidden, the next spin's label
		// reads "2", and the received flag survives the reload.
		Click(prize, "OnClose");
		Host.Frame();
		Assert.True(Has(slots[i].name) > had);
		Assert.False(s.slotList[i].gameObject.activeSelf);
		Assert.Equal("2", s.l2.text);
		Reload();
		Assert.True(pc.spinnerItemList[i].hasReceived);
		Assert.Equal(slots[(i + 1) % 8].name, pc.spinnerItemList[(i + 1) % 8].name);
	}

	[Fact]
	public void TheLastPrizeOfAKeptWheelCostsMostAndThenANewWheelIsDrawn()
	{
		Player(20, 1000);
		// Setting the update time to now keeps the saved wheel from being redrawn on load.
		pc.lastUpdateSpinTime = System.DateTime.Now.Ticks.ToString();
		// Seven prizes are taken, so only slot 7 (3000 cash) is left. That spin costs 14 gold (20
		// to 6), and after it pays (1000 to 4000) the wheel is drawn afresh and the next spin is
		// free again.
		pc.spinnerItemList = Kept("cash2", 3000, "gold1", "gold2", "cash1", "timeFreeze", "headLargen", "glove2", "burnGrenade");
		gs.save();
		SpinnerManager s = Load<SpinnerManager>("Spinner");
		Assert.Equal("14", s.l2.text);
		Assert.False(s.slotList[0].gameObject.activeSelf);
		Click(s, "OnSpin");
		Assert.Equal(6, pc.resource.gold);
		Host.RunSeconds(7f);
		Assert.Equal(7, s.currentIndex);
		Click(Find<SpinnerPriceController>(), "OnClose");
		Host.Frame();
		Assert.Equal(4000, pc.resource.cash);
		Assert.True(System.Array.TrueForAll(pc.spinnerItemList, x => !x.hasReceived));
		Assert.Equal("free", s.f2.spriteName);
	}

	[Fact]
	public void EquipmentAlreadyOwnedIsPaidOutAtItsPrice()
	{
		Player(20, 0);
		gs.rewardItems(cfg.gloves[0], 1);
		pc.lastUpdateSpinTime = System.DateTime.Now.Ticks.ToString();
		// The only slot left is a glove the player already owns. The popup shows it as owned and
		// pays 5000 cash instead, while the glove count stays 1.
		pc.spinnerItemList = Kept("glove1", 0, "gold1", "gold2", "cash1", "timeFreeze", "headLargen", "glove2", "burnGrenade");
		gs.save();
		SpinnerManager s = Load<SpinnerManager>("Spinner");
		Click(s, "OnSpin");
		Host.RunSeconds(7f);
		SpinnerPriceController prize = Find<SpinnerPriceController>();
		Assert.True(prize.hadWord.gameObject.activeSelf);
		Assert.Equal("5000", prize.label.text);
		Click(prize, "OnClose");
		Assert.Equal(5000, pc.resource.cash);
		Assert.Equal(1, gs.getPackItemNum(cfg.gloves[0].id));
	}

	[Fact]
	public void ShufflingCostsGoldAndAPoorPlayerIsSentToTheBank()
	{
		Player(14, 0);
		// An update time a day old makes the load draw a new wheel, so no slot is received.
		pc.lastUpdateSpinTime = System.DateTime.Now.AddDays(-1).Ticks.ToString();
		pc.spinnerItemList = Kept("cash2", 3000, "gold1");
		gs.save();
		SpinnerManager s = Load<SpinnerManager>("Spinner");
		Assert.True(System.Array.TrueForAll(pc.spinnerItemList, x => !x.hasReceived));
		// A shuffle costs 10 gold (14 to 4), and the top bar shows the new amount. A second
		// shuffle with 4 gold is refused and leaves the same list in place.
		Click(s, "OnShuffle");
		Assert.Equal(4, pc.resource.gold);
		Assert.Equal("4", s.topBar.goldLabel.text);
		PlayerConfiguration.SpinnerItem[] drawn = pc.spinnerItemList;
		Click(s, "OnShuffle");
		Assert.Same(drawn, pc.spinnerItemList);
		Host.Frame();
		Assert.Equal("10", Find<LuckOfMoneyController>().numLabel.text);
		Click(Find<LuckOfMoneyController>(), "OnClose");
		Host.Frame();

		// With five prizes taken, the spin needs 6 gold and the player has 4. The wheel stays
		// still, mouse input comes back, and confirming the popup opens the bank.
		pc.spinnerItemList = Kept("cash2", 3000, "gold1", "gold2", "cash1");
		gs.save();
		s = Load<SpinnerManager>("Spinner");
		Click(s, "OnSpin");
		Host.Frame();
		Assert.Equal(4, pc.resource.gold);
		Assert.Equal(SpinnerRotationItem.State.Static, s.rotationItem.state);
		Assert.True(s.uicamera.useMouse);
		Assert.Equal("6", Find<LuckOfMoneyController>().numLabel.text);
		Click(Find<LuckOfMoneyController>(), "OnConfirm");
		Host.RunFrames(2);
		Assert.Equal(ShopManagerLogic.Force.BAMK, Find<ShopManagerLogic>().currentForce);
	}

	static int Shown(Component box, string resource)
	{
		// Prize labels read as "*N", so the text after the first character is the count. A
		// resource the box does not show counts as 0.
		foreach (ChrisGiftResourceItem i in box.GetComponentsInChildren<ChrisGiftResourceItem>())
			if (i.sprite.spriteName == resource) return int.Parse(i.num.text.Substring(1));
		return 0;
	}

	// Job 5
	[Fact]
	public void ChristmasGiftBoxIsFreeOnceThenCostsGoldAndFillsTheChristmasPurse()
	{
		Player(25, 0);
		ChrisShopViewController c = Load<ChrisShopViewController>("ChrisShop");
		// Opening the Christmas shop is expected to set the Christmas tutorial state to 4.
		Assert.Equal(4, pc.chrisTutorialsState);
		Assert.True(c.l1Free.activeSelf);
		// The first gift box is free, so gold stays 25. It holds one hat and between 2 and 9 of
		// the other three resources combined, and closing the box adds exactly what it showed.
		Click(c, "OnBuyGift");
		Host.Frame();
		ChrisGiftBoxViewController box = Find<ChrisGiftBoxViewController>();
		Assert.Equal(25, pc.resource.gold);
		Assert.True(c.l1Gold1.activeSelf);
		int hats = Shown(box, "hat"), snow = Shown(box, "snow"), trees = Shown(box, "tree"), ginger = Shown(box, "gingerbread");
		Assert.Equal(1, hats);
		Assert.InRange(snow + trees + ginger, 2, 9);
		Click(box, "OnClose");
		Host.Frame();
		// ChrisResource takes snow, tree, gingerbread and hat in that order.
		Assert.Equal(new ChrisResource(snow, trees, ginger, hats), pc.chrisResource);
		Assert.Equal(snow.ToString(), c.ct.snowLabel.text);

		// The next box costs 20 gold (25 to 5). The one after is refused for lack of gold.
		Click(c, "OnBuyGift");
		Assert.Equal(5, pc.resource.gold);
		Click(c, "OnBuyGift");
		Host.Frame();
		Assert.Equal(5, pc.resource.gold);
		Assert.Equal("You don't have enough gold!", Find<LuckOfMoneyController>().word.text);
		Reload();
		Assert.True(pc.hasBuyChrisGift);
		Assert.Equal(hats, pc.chrisResource.hat);
	}

	[Fact]
	public void ARareGiftIsAChristmasWeaponThePlayerCanGoAndSee()
	{
		Player(0, 0);
		ChrisShopViewController c = Load<ChrisShopViewController>("ChrisShop");
		int seed = 0;
		// Finds the first seed whose first Random.value is below 0.001 and sets it again, so the
		// draw after the click starts from that value. The test expects that draw to give a
		// Christmas weapon instead of a box.
		do Random.seed = ++seed; while (Random.value >= 0.001f);
		Random.seed = seed;
		Click(c, "OnBuyGift");
		Host.Frame();
		ChrisShopGiftWeapon gift = Find<ChrisShopGiftWeapon>();
		UserWeapon weapon = gs.weaponWithName(gift.weaponSprite.spriteName);
		Assert.Equal(0, weapon.level);
		Assert.Null(Find<ChrisGiftBoxViewController>());
		// The gift's button opens the Christmas weapon screen with the won weapon selected.
		Click(gift, "OnBuy");
		Host.RunFrames(2);
		Assert.Equal(weapon.name, Find<ChrisWeaponManagerLogic>().currentSelectedWeapon.name);
	}

	[Fact]
	public void GoldenItemsAreSoldOnceForChristmasResources()
	{
		Player(0, 0);
		pc.chrisResource = new ChrisResource(25, 5, 5, 15);
		ChrisShopViewController c = Load<ChrisShopViewController>("ChrisShop");
		// The golden clip costs 20 snow and 15 hats (25,5,5,15 to 5,5,5,0) and is sold once, so a
		// second buy with enough resources changes nothing.
		Click(c, "OnBuyGoldClip");
		Host.Frame();
		Assert.Equal(new ChrisResource(5, 5, 5, 0), pc.chrisResource);
		Assert.Equal(1, gs.getPackItemNum(cfg.goldenClip.id));
		Assert.True(c.l2Acquired.activeSelf);
		Assert.Equal(1, Shown(Find<ChrisItemBoxViewController>(), "goldenClip"));
		pc.chrisResource = new ChrisResource(20, 0, 0, 15);
		Click(c, "OnBuyGoldClip");
		Assert.Equal(1, gs.getPackItemNum(cfg.goldenClip.id));
		Assert.Equal(20, pc.chrisResource.snow);
		// The player cannot afford the golden armour. Nothing is spent, and a luck-of-item popup
		// is cloned beside the shop's own.
		Click(c, "OnBuyGoldArmor");
		Host.Frame();
		Assert.Equal(0, gs.getPackItemNum(cfg.bulletProofs[2].id));
		Assert.Equal(new ChrisResource(20, 0, 0, 15), pc.chrisResource);
		Assert.True(c.luckOfItemObject.transform.parent.Find("luckOfItemObject(Clone)").gameObject.activeSelf);
		pc.chrisResource.gingerbread = 5;
		// The time item costs 5 snow and 5 gingerbread and gives 5 time freezes.
		Click(c, "OnBuyTime");
		Assert.Equal(new ChrisResource(15, 0, 0, 15), pc.chrisResource);
		Assert.Equal(5, gs.getPackItemNum(cfg.timeFreeze.id));
	}

	[Fact]
	public void ChristmasWeaponsCostChristmasResources()
	{
		Player(0, 0);
		pc.chrisResource = new ChrisResource(30, 40, 0, 10);
		// The handed-over weapon opens the Christmas weapon screen. The resource row's third entry
		// shows the 30 snow.
		LevelController.GetInstance().transmitObject = gs.weaponWithName("AK47_2");
		ChrisWeaponManagerLogic w = Load<ChrisWeaponManagerLogic>("ChrisWeapon");
		Assert.Equal(new[] { "AK47_2", "Shotgun_2", "zuolun_2" }, Listed(w));
		Assert.Equal("hat", w.chrisWeaponResourceItem[0].sprite.spriteName);
		Assert.Equal("30", w.chrisWeaponResourceItem[2].num.text);
		// Shotgun_2 is beyond these resources, so a popup opens and the level stays -1. AK47_2
		// takes 30 snow, 30 trees and 10 hats, leaving (0,10,0,0), and its price row hides.
		Click(Cell(w, "Shotgun_2"), "OnClick");
		Click(w, "OnUpgradeBuy");
		Host.Frame();
		Assert.True(w.popupParent.Find("luckItem(Clone)").gameObject.activeSelf);
		Assert.Equal(-1, gs.weaponWithName("Shotgun_2").level);
		Click(Cell(w, "AK47_2"), "OnClick");
		Click(w, "OnUpgradeBuy");
		Host.Frame();
		Assert.Equal(new ChrisResource(0, 10, 0, 0), pc.chrisResource);
		Assert.Equal(0, gs.weaponWithName("AK47_2").level);
		Assert.False(w.chrisWeaponResourceItem[0].gameObject.activeSelf);
		Click(Find<ChooseEquipIndexController>(), "OnSelectLeft");
		Assert.Equal("AK47_2", gs.mainWeapon.name);
		Click(w, "OnShop");
		Host.Frame();
		Assert.NotNull(Find<ChrisShopViewController>());
	}

	// Job 6
	[Fact]
	public void WeaponPreviewShowsTheSelectedModelTurnsItAndFires()
	{
		Player(0, 0);
		// The weapon screen opens on M4, and assigning weapon shows that model in place of the
		// others.
		WeaponUI3DController p = Load<WeaponManagerLogic>("weapon").weaponUI3DController;
		Assert.True(p.weaponObjs[0].activeSelf);
		p.weapon = gs.weaponWithName("Sniper");
		GameObject model = p.weaponObjs[1];
		Assert.True(model.activeSelf);
		Assert.False(p.weaponObjs[0].activeSelf);
		WeaponUIRotationAndFire turn = model.GetComponent<WeaponUIRotationAndFire>();
		Assert.Equal(1.2f, turn.fireSpeed, 4);
		Transform gun = model.transform.GetChild(0);
		// At 2.2 seconds the model has turned to 295 degrees without firing. By 3.6 seconds it
		// fires, plays the weapon's shot sound, drops a shell and shows the muzzle flash.
		Host.RunSeconds(2.2f);
		Assert.Equal(295f, gun.localEulerAngles.y, 0);
		Assert.False(turn.isFiring);
		Host.RunSeconds(1.4f);
		Assert.True(turn.isFiring);
		Assert.Contains("shot_Sniper", Host.sounds);
		Assert.NotNull(gun.Find("Shell"));
		Assert.True(gun.GetComponent<WeaponUIWeaponController>().muzzleFlash.enabled);
		while (turn.isFiring) Host.Frame();
		// Nine seconds after firing ends, the shell is gone and the model is back at 0 degrees.
		// DeltaAngle treats 360 as 0.
		Host.RunSeconds(9f);
		Assert.Null(gun.Find("Shell"));
		Assert.Equal(0f, Mathf.DeltaAngle(0f, gun.localEulerAngles.y), 0);

		p.weapon = gs.weaponWithName("M4");
		Assert.False(model.activeSelf);
		Assert.Equal(0.12f, p.weaponObjs[0].GetComponent<WeaponUIRotationAndFire>().fireSpeed, 4);
		p.ShowUpgrade();
		Assert.NotNull(p.transform.Find("spark(Clone)"));
	}

	// Job 7
	[Fact]
	public void SlotMachineReelsSpinAndStopOnACell()
	{
		Player(0, 0);
		SlotController slot = Load<SlotController>("slot");
		// The left reel has 8 cells and the middle reel 12. Only the reel that was spun moves.
		UIGrid[] reels = { slot.leftGrid, slot.midGrid };
		Assert.Equal(8, reels[0].transform.childCount);
		Assert.Equal(12, reels[1].transform.childCount);
		Click(slot, "OnSpinLeft");
		Host.RunSeconds(1f);
		float y = reels[0].transform.position.y;
		Assert.NotEqual(0f, y);
		Assert.Equal(0f, reels[1].transform.position.y);
		// Once stopped, the reel stays still over five more frames. It rests between 0 and 500 on
		// a multiple of 100, which is one whole cell.
		Host.RunSeconds(4f);
		y = reels[0].transform.position.y;
		Host.RunFrames(5);
		Assert.Equal(y, reels[0].transform.position.y);
		Assert.InRange(y, 0f, 500f);
		Assert.Equal(Mathf.Round(y / 100f) * 100f, y, 2);
	}

	// The wheel slows to a stop where each spin drew it (issue 24: 6).
	[Fact]
	public void CasinoTableWheelSpinsAndStops()
	{
		Player(0, 0);
		CasinoTableController table = Load<CasinoTableController>("CasinoTable");
		Transform wheel = table.casinoTableSpinItem.transform;
		float[] rest = new float[2];
		// Each spin is still turning at 3 seconds. By 5.8 seconds it moves under 3 degrees per
		// frame, and by 6.8 seconds it has stopped. The two spins must rest at different angles.
		for (int i = 0; i < 2; i++)
		{
			Click(table, "OnSpin");
			Host.RunSeconds(3f);
			float z = wheel.eulerAngles.z;
			Host.Frame();
			Assert.NotEqual(z, wheel.eulerAngles.z);
			Host.RunSeconds(2.8f);
			z = wheel.eulerAngles.z;
			Host.Frame();
			Assert.InRange(Mathf.DeltaAngle(z, wheel.eulerAngles.z), 0f, 3f);
			Host.RunSeconds(1f);
			rest[i] = wheel.eulerAngles.z;
			Host.RunSeconds(1f);
			Assert.Equal(rest[i], wheel.eulerAngles.z);
		}
		Assert.NotEqual(rest[0], rest[1], 0);
	}

	// The weapon screen sizes its stat bars as it opens (issue 24: 11).
	[Fact]
	public void WeaponScreenSizesItsStatBarsAsItOpens()
	{
		Player(0, 0);
		WeaponManagerLogic w = Load<WeaponManagerLogic>("weapon");
		Assert.True(w.maxProcessBgWidth > 0);
		// The accuracy bar's width is the weapon's maxRacc times the full bar width, plus 8.
		Assert.Equal(w.currentSelectedWeapon.maxRacc * w.maxProcessBgWidth + 8, w.accProgressBg.transform.localScale.x, 2);
	}

	// A reel turns as far in the same time at any frame rate (issue 24: 12).
	[Fact]
	public void ASlotReelTurnsAsFarAtAnyFrameRate()
	{
		float[] y = new float[2];
		for (int i = 0; i < 2; i++)
		{
			Player(0, 0);
			// The first run steps at 30 frames a second and the second at 60. After 0.3 seconds
			// the reels must be within 3 units of each other.
			Host.frameTime = 1f / (30 * (i + 1));
			SlotController slot = Load<SlotController>("slot");
			Click(slot, "OnSpinLeft");
			Host.RunSeconds(0.3f);
			y[i] = slot.leftGrid.transform.position.y;
		}
		Assert.InRange(y[1] - y[0], -3f, 3f);
	}

	// A back key held down goes back one scene (issue 24: 25).
	[Fact]
	public void AHeldBackKeyGoesBackOneScene()
	{
		Player(0, 0);
		// A key handler is added to each built scene. Holding Escape for several frames after
		// going from weapon to Equip must land back on the weapon screen only.
		Host.sceneBuilder = scene => { ShopScenes.Build(scene); Go("keys").AddComponent<GameScenKeyEvent>(); };
		Load<WeaponManagerLogic>("weapon");
		Load<EquipManagerLogic>("Equip");
		Host.SetKey(KeyCode.Escape, true);
		Host.RunFrames(3);
		Host.SetKey(KeyCode.Escape, false);
		Host.RunFrames(3);
		Assert.Equal("weapon", Application.loadedLevelName);
	}
}
