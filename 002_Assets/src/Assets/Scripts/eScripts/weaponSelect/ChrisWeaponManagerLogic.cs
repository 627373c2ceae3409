/*
 * A weapon select screen narrowed to three weapons that are unlocked with event resources rather
 * than bought the normal way. Start picks the first selected weapon, either the default or one
 * passed in through `LevelController`, and builds the table of the three. `updateWeaponInfo` shows
 * the resource cost items while a weapon is not owned and the base resource label once it is.
 * `OnUpgradeBuy` defers to the base class for owned weapons and otherwise deducts a
 * `ChrisResource` cost, opening the `luckItem` popup when the player has too little.
 */
using UnityEngine;
using System.Collections;

public class ChrisWeaponManagerLogic : WeaponManagerLogic
{
    public AudioClip successClip;

    public ChrisWeaponResourceItem[] chrisWeaponResourceItem;

    public GameObject luckItem;
    public override void Start()
    {
        int select = 0;
        currentSelectedWeapon = GameSetting.GetInstance().weaponWithName("AK47_2");

        // The passed object is cleared after it is read, so a later visit starts on the default
        // weapon.
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
        {
            currentSelectedWeapon = LevelController.GetInstance().transmitObject as UserWeapon;
            if (currentSelectedWeapon.name == "Shotgun_2")
            {
                select = 1;
            }
            else if (currentSelectedWeapon.name == "zuolun_2")
            {
                select = 2;
            }
            LevelController.GetInstance().transmitObject = null;
        }

        // The golden clip counts as held when its `itemId` is non-empty.
        if(GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0)
        {
            hasGoldenClip = true;
        }
        else
        {
            hasGoldenClip = false;
        }

        initWeaponTable();
        isInUpgrading = false;

        // Derived from the root's width: a width of 1136 gives 600, and the position is then 600/2
        // + 352 = 652.
        maxProcessBgWidth = root.GetFixedWidth() - 536;

        processPosition = maxProcessBgWidth / 2 + 352;

        updateWeaponData(false);
    }

    public override void initWeaponTable()
    {
        foreach (Transform child in tableCellParent.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < GameSetting.GetInstance().weapons.Length; i++)
        {
            UserWeapon weapon = GameSetting.GetInstance().weapons[i];

            // Only these three weapon names get a row; every other weapon is skipped.
            if (weapon.name != "AK47_2" && weapon.name != "Shotgun_2" && weapon.name != "zuolun_2")
            {
                continue;
            }

            Transform weaponTableCellTrans = Instantiate(weaponTableCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;

            weaponTableCellTrans.parent = tableCellParent.transform;
            weaponTableCellTrans.localScale = new Vector3(1, 1, 1);

            // Each row receives its back-reference and weapon before its own `updateData` runs.
            weaponTableCellTrans.gameObject.GetComponent<WeaponScenTableCell>().weaponManagerLogic = this;
            weaponTableCellTrans.gameObject.GetComponent<WeaponScenTableCell>().weapon = weapon;
            weaponTableCellTrans.gameObject.GetComponent<WeaponScenTableCell>().updateData();
        }

        tableCellParent.Reposition();
    }

    /// <summary>
    /// Overridden with an empty body, so the base class's weapon setup does not run on this screen.
    /// </summary>
    public override void setUpWeapon()
    {

    }

    protected override IEnumerator updateWeaponInfo(bool isUpgrade)
    {
        // For an unowned weapon, shows the three cost items with per-weapon icons and amounts,
        // hides the resource label, and moves the button label up.
        if (!currentSelectedWeapon.hasWeapon())
        {
            foreach (ChrisWeaponResourceItem child in chrisWeaponResourceItem)
            {
                child.gameObject.SetActive(true);
            }

            if (currentSelectedWeapon.name == "AK47_2")
            {
                chrisWeaponResourceItem[0].setResource("hat", 10);
                chrisWeaponResourceItem[1].setResource("snow", 30);
                chrisWeaponResourceItem[2].setResource("tree", 30);
            }
            if (currentSelectedWeapon.name == "Shotgun_2")
            {
                chrisWeaponResourceItem[0].setResource("hat", 30);
                chrisWeaponResourceItem[1].setResource("tree", 50);
                chrisWeaponResourceItem[2].setResource("gingerbread", 50);
            }
            if (currentSelectedWeapon.name == "zuolun_2")
            {
                chrisWeaponResourceItem[0].setResource("hat", 20);
                chrisWeaponResourceItem[1].setResource("gingerbread", 30);
                chrisWeaponResourceItem[2].setResource("snow", 30);
            }

            weaponResourceLabel.gameObject.SetActive(false);
            // The button label sits at y 6 when the weapon is unowned and at y -9.3 when it is
            // owned.
            upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, 6, 0);
        }
        else
        {
            foreach (ChrisWeaponResourceItem child in chrisWeaponResourceItem)
            {
                child.gameObject.SetActive(false);
            }
            weaponResourceLabel.gameObject.SetActive(true);
            upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, -9.3f, 0);
        }

        // The body has no `yield`, so the changes above run as soon as the method is called; the
        // base class's enumerator is handed back for the caller to run.
        return base.updateWeaponInfo(isUpgrade);
    }

    public override void OnUpgradeBuy()
    {
        // Owned weapons take the base upgrade path; the branches below handle unlocking only.
        if (currentSelectedWeapon.hasWeapon())
        {
            base.OnUpgradeBuy();
        }
        else
        {
            bool canBuy = false;

            if (currentSelectedWeapon.name == "AK47_2")
            {
                // Uses the `>=` and `-` operators defined on `ChrisResource`; the cost is deducted
                // only when the check passes.
                if (GameSetting.GetInstance().playerConfiguration.chrisResource >= new ChrisResource(30, 30, 0, 10))
                {
                    canBuy = true;
                    GameSetting.GetInstance().playerConfiguration.chrisResource -= new ChrisResource(30, 30, 0, 10);
                }
                else
                {
                    // With too little resource, `canBuy` stays false and the lucky-item popup
                    // opens instead.
                    ShowLuckItem();
                }
            }

            if (currentSelectedWeapon.name == "Shotgun_2")
            {
                if (GameSetting.GetInstance().playerConfiguration.chrisResource >= new ChrisResource(0, 50, 50, 30))
                {
                    canBuy = true;
                    GameSetting.GetInstance().playerConfiguration.chrisResource -= new ChrisResource(0, 50, 50, 30);
                }
                else
                {
                    ShowLuckItem();
                }
            }

            if (currentSelectedWeapon.name == "zuolun_2")
            {
                if (GameSetting.GetInstance().playerConfiguration.chrisResource >= new ChrisResource(30, 0, 30, 20))
                {
                    canBuy = true;
                    GameSetting.GetInstance().playerConfiguration.chrisResource -= new ChrisResource(30, 0, 30, 20);
                }
                else
                {
                    ShowLuckItem();
                }
            }

            // On a successful unlock, the weapon is bought, the success sound plays, the weapon is
            // equipped, and the view refreshes with the upgrade flag set.
            if (canBuy)
            {
                bool result = currentSelectedWeapon.buy();

                NGUITools.PlaySound(successClip);

                OnEquip();

                updateWeaponData(true);
            }
        }
    }

    public void OnShop()
    {
        // Loads the "ChrisShop" scene asynchronously.
        LevelController.GetInstance().loadLevelAsync("ChrisShop");
    }

    private void ShowLuckItem()
    {
        // The popup copy is placed under `popupParent` at the local origin with unit scale, then
        // activated.
        GameObject lucky = Instantiate(luckItem) as GameObject;
        lucky.transform.parent = popupParent;

        lucky.transform.localPosition = new Vector3(0, 0, 0);
        lucky.transform.localScale = new Vector3(1, 1, 1);

        lucky.SetActive(true);	
    }
}
