/*
 * Drives the weapon management screen. Start builds a filtered weapon list from GameSetting and
 * picks the weapon to show: one passed through LevelController.transmitObject, else the main
 * weapon, else the first. It then builds the table of WeaponScenTableCell rows and scrolls near
 * that weapon. OnSelectWeapon refreshes the detail panel through updateWeaponData and springs the
 * table to the row. updateWeaponData runs the updateWeaponInfo coroutine for labels, buttons,
 * stars, ammo and bars, and refreshes every row. Purchase actions open popups under popupParent
 * that call back into this object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class WeaponManagerLogic : MonoBehaviour {

    public UIRoot root;
    public Transform camera;

    /// <summary>
    /// Weapon shown in the detail panel; every refresh, purchase and equip action reads it.
    /// </summary>
    public UserWeapon currentSelectedWeapon;

    public UISprite nameSprite;

    public UISprite weaponSprite;

    public UILabel equipedLabel;
    public UISprite equipedSprite;

    public UISprite upgradeBuyBtnLabel;

    public UISprite equipBtnLabel;

    public GameObject upgradeBuyBtn;
    public GameObject equipBtn;

    public UIAtlas weaponAtlas;

    public UIGrid tableCellParent;
    public Transform weaponTableCell;
    public Transform weaponBuyConfirm;
    public UIPanel tablePanel;

    public UILabel description;

    public Transform chooseEquipWeaponIndex;

    public GameObject topBar;
    public Transform popupParent;

    public WeaponUI3DController weaponUI3DController;
    public WeaponUIProgress damageProgress;
    public WeaponUIProgress accProgress;
    public WeaponUIProgress fireProgress;
    public WeaponUIProgress reloadProgress;
    public WeaponUIProgress clipProgress;
    public GameObject luckOfMoneyGameObject;
    public UIWeaponStarController weaponStarController;
    public WeaponResourceLabel weaponResourceLabel;
    public GameObject upBtnObject;

    /// <summary>
    /// Length of a stat bar at ratio 1, set in Start from the UI root's fixed width minus 536.
    /// </summary>
    public float maxProcessBgWidth;
    /// <summary>
    /// Set in Start as half the bar width plus 352.
    /// </summary>
    public float processPosition;

    public UISprite damageProgressBg;
    public UISprite accProgressBg;
    public UISprite fireProgressBg;
    public UISprite reloadProgressBg;
    public UISprite clipProgressBg;

    /// <summary>
    /// Weapons listed in the table, built in Start; their order gives each row's index for
    /// scrolling.
    /// </summary>
    private UserWeapon[] weapons;

    /// <summary>
    /// Checked by OnUpgradeBuy; Start and OnSelectWeapon reset it to false.
    /// </summary>
    public bool isInUpgrading = false;
    public GameObject levelMaxObject;
    public GameObject ammoBtnObj;
    public GameObject ammoObj;

    public UILabel ammoPriceLabel;
    public UILabel restAmmoLabel;

    public UISprite ammoBtnBackground;

    /// <summary>
    /// True when the player owns a golden clip item; updateWeaponInfo then greys out the ammo buy
    /// button.
    /// </summary>
    protected bool hasGoldenClip = false;

    public GameObject weaponFlyingAmmo;
    public Transform weaponFlyingAmmoParent;

    public UISprite ammoSign;

    public UISprite featureSprite;
    public GameObject featureObject;

    public GameObject unlockRightWeaponSlotGameObject;

    public GameObject unlockWord;

    public WeaponDamageAnimation damageLabel;
    public UILabel nextDamageLabel;

    public UISprite buffUp;

    // Use this for initialization
    public virtual void Start()
    {
        // The loop removes from a copy so the list being iterated is not changed.
        List<UserWeapon> ws = new List<UserWeapon>(GameSetting.GetInstance().weapons);
        foreach (UserWeapon weapon in GameSetting.GetInstance().weapons)
        {
            // Unless isChris is set, AK47_2, Shotgun_2 and zuolun_2 are hidden while unowned;
            // owned ones stay listed.
            if (!GameSetting.GetInstance().isChris)
            {
                if (!weapon.hasWeapon())
                {
                    if (weapon.name == "AK47_2" || weapon.name == "Shotgun_2" || weapon.name == "zuolun_2")
                    {
                        ws.Remove(weapon);
                    }
                }
            }
        }

        weapons = ws.ToArray();

        int index = 0;

        // The default scroll index is the main weapon's position, or 0 if it is not in the
        // filtered list.
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] == GameSetting.GetInstance().mainWeapon)
            {
                index = i;
            }
        }

        // A weapon passed from the previous scene takes priority, and transmitObject is cleared so
        // it is used once.
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
        {
            currentSelectedWeapon = LevelController.GetInstance().transmitObject as UserWeapon;

            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] == currentSelectedWeapon)
                {
                    index = i;
                }
            }
            LevelController.GetInstance().transmitObject = null;
        }
        else {
            currentSelectedWeapon = GameSetting.GetInstance().mainWeapon;

            if (currentSelectedWeapon == null)
            {
                // Falls back to the first listed weapon when no main weapon is set, which needs at
                // least one weapon after filtering.
                currentSelectedWeapon = weapons[0];
            }
        }

        if (currentSelectedWeapon != null)
        {
            GameSetting.GetInstance().setNotNewWeapon(currentSelectedWeapon);
        }

        // In this class, golden clip ownership is read only here, when the screen starts.
        if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0)
        {
            hasGoldenClip = true;
        }
        else
        {
            hasGoldenClip = false;
        }

        // Bar width follows the layout width; for example a fixed width of 960 gives 424, and
        // processPosition 212 + 352 = 564.
        maxProcessBgWidth = root.GetFixedWidth() - 536;

        processPosition = maxProcessBgWidth / 2 + 352;

        // The table must exist before updateWeaponData, which refreshes every row under
        // tableCellParent.
        initWeaponTable();
        updateWeaponData(false);

        // Index 2 or more moves up one row so the selected weapon is not at the very top; indexes
        // 0 and 1 stay.
        if (index - 1 > 0)
        {
            index--;
        }

        // Keeps the last rows from scrolling past the end; with 10 weapons the index is at most 7.
        if (index > weapons.Length - 3)
        {
            index = weapons.Length - 3;
        }

        // Rows are 130 units apart. Moving the panel up by index × 130 and the clip range down by
        // the same amount scrolls the view; for example index 2 shifts both by 260.
        Vector3 lCurrentPosition = root.GetFixedPosition(tablePanel.transform.position);

        lCurrentPosition.y += index * 130;

        Vector4 lCurrentClipRange = tablePanel.clipRange;
        lCurrentClipRange.y -= index * 130;

        tablePanel.transform.position = root.GetOriginalPosition(lCurrentPosition);
        tablePanel.clipRange = lCurrentClipRange;
        

        isInUpgrading = false;
    }

    public virtual void setUpWeapon()
    {
        int index = 0;

        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] == currentSelectedWeapon)
            {
                index = i;
            }
        }

        // Keeps the target index between 1 and Length − 2; with 8 weapons the last row targets
        // index 6, so y = 35 + 6 × 130 = 815.
        if (index > weapons.Length - 2)
        {
            index = weapons.Length - 2;
        }

        if (index <= 0)
        {
            index = 1;
        }

        Vector3 lNewPosition = new Vector3(tablePanel.transform.localPosition.x, 35 + index * 130, 0);
        // SpringPanel moves the panel smoothly toward the target at strength 13 instead of
        // jumping.
        SpringPanel.Begin(tablePanel.gameObject, lNewPosition, 13);
    }

    public void OnBack()
    {
        // Settings are saved before leaving the scene.
        GameSetting.GetInstance().save();
        LevelController.GetInstance().backLastLevel();
    }

    public virtual void initWeaponTable()
    {
        // Old rows are destroyed before new ones are made, so the table is rebuilt from weapons.
        foreach (Transform childTransform in tableCellParent.transform)
        {
            Destroy(childTransform.gameObject);
        }


        for (int i = 0; i < weapons.Length; i++)
        {
            UserWeapon weapon = weapons[i];

            //生成table

            Transform tableCell = Instantiate(weaponTableCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
            tableCell.parent = tableCellParent.transform;
            tableCell.localScale = new Vector3(1, 1, 1);

            // Each row gets this manager and its weapon before updateData draws it.
            tableCell.gameObject.GetComponent<WeaponScenTableCell>().weaponManagerLogic = this;
            tableCell.gameObject.GetComponent<WeaponScenTableCell>().weapon = weapon;

            tableCell.gameObject.GetComponent<WeaponScenTableCell>().updateData();
        }

        // UIGrid lays out the new rows.
        tableCellParent.Reposition();
    }

    public void OnSelectWeapon(UserWeapon weapon)
    {
        // Clearing the guard lets OnUpgradeBuy act on the new selection.
        isInUpgrading = false;
        currentSelectedWeapon = weapon;

        updateWeaponData(false);

        GameSetting.GetInstance().setNotNewWeapon(weapon);

        setUpWeapon();
    }

    public void updateWeaponData(bool isUpgrade)
    {
        // The panel refresh is a coroutine because the upgrade path waits one second before the 3D
        // upgrade effect; the rows refresh at once.
        StartCoroutine(updateWeaponInfo(isUpgrade));



        foreach (Transform childTransform in tableCellParent.transform)
        {
            childTransform.gameObject.GetComponent<WeaponScenTableCell>().updateData();
        }
    }

    protected virtual IEnumerator updateWeaponInfo(bool isUpgrade)
    {
        description.text = WordManager.Trim(GameSetting.GetInstance().wordManager.GetWord(currentSelectedWeapon.description));

        weaponUI3DController.weapon = currentSelectedWeapon;

        nameSprite.spriteName = currentSelectedWeapon.name;
        nameSprite.MakePixelPerfect();

        weaponResourceLabel.resource = currentSelectedWeapon.nextLevelResource;
        weaponResourceLabel.updateData();

        Debug.Log("currentSelectedWeapon.feature:" + currentSelectedWeapon.feature);

        if (currentSelectedWeapon.feature != null)
        {
            featureObject.SetActive(true);

            featureSprite.spriteName = currentSelectedWeapon.feature;

            featureSprite.MakePixelPerfect();
        }
        else
        {
            featureObject.SetActive(false);
        }

        // The equipped badge shows slot 1 or 2 and hides the equip button; an unequipped weapon
        // shows the equip button only if owned.
        if (currentSelectedWeapon == GameSetting.GetInstance().mainWeapon)
        {
            equipedSprite.gameObject.SetActive(true);
            equipedLabel.gameObject.SetActive(true);

            equipedLabel.text = "1";

            equipBtn.SetActive(false);
        }
        else if (currentSelectedWeapon == GameSetting.GetInstance().secondWeapon)
        {
            equipedSprite.gameObject.SetActive(true);
            equipedLabel.gameObject.SetActive(true);

            equipedLabel.text = "2";

            equipBtn.SetActive(false);
        }
        else
        {
            equipedSprite.gameObject.SetActive(false);
            equipedLabel.gameObject.SetActive(false);

            if (currentSelectedWeapon.hasWeapon())
            {
                equipBtn.SetActive(true);
            }
            else
            {
                equipBtn.SetActive(false);
            }
        }

        if (!isUpgrade)
        {
            weaponStarController.setStar(currentSelectedWeapon.maxLevel, currentSelectedWeapon.level);
        }
        else
        {
            weaponStarController.upgrade(currentSelectedWeapon.maxLevel, currentSelectedWeapon.level);
        }

        // The button sprite is picked in steps where later ones win: unlock if locked, buyWord if
        // not locked and level is below 0, upgradeWord if level is 0 or more and not top level.
        upgradeBuyBtnLabel.gameObject.SetActive(true);
        if (currentSelectedWeapon.isLocked)
        {
            upgradeBuyBtnLabel.spriteName = "unlock";

            // A locked weapon whose first level costs no gold shows a cash unlock hint with its
            // unlock level.
            if (currentSelectedWeapon.weapon.property[0].resource.gold <= 0)
            {
                unlockWord.SetActive(true);

                unlockWord.GetComponent<UILabel>().text = "Unlock with cash at Lv." + currentSelectedWeapon.unlockLevel;
            }
            else
            {
                unlockWord.SetActive(false);
            }
        }
        else
        {
            unlockWord.SetActive(false);
        }

        if (currentSelectedWeapon.isTopLevel)
        {
            upBtnObject.SetActive(false);
            levelMaxObject.SetActive(true);
        }
        else
        {
            upBtnObject.SetActive(true);
            levelMaxObject.SetActive(false);
        }

        if (currentSelectedWeapon.level < 0 && !currentSelectedWeapon.isLocked)
        {
            upgradeBuyBtnLabel.spriteName = "buyWord";
        }

        if (currentSelectedWeapon.level >= 0 && !currentSelectedWeapon.isTopLevel)
        {
            upgradeBuyBtnLabel.spriteName = "upgradeWord";
        }
        upgradeBuyBtnLabel.MakePixelPerfect();

        // Ammo controls are hidden for melee and unowned weapons.
        if (currentSelectedWeapon.isMelee || !currentSelectedWeapon.hasWeapon())
        {
            ammoObj.SetActive(false);
            ammoBtnObj.SetActive(false);
        }
        else
        {
            // electricSaw shows the player's oil with the oil sign; other weapons show their own
            // restAmmo.
            if (currentSelectedWeapon.name != "electricSaw")
            {
                ammoSign.spriteName = "zidan";

                ammoObj.SetActive(true);
                ammoBtnObj.SetActive(true);
                ammoPriceLabel.text = currentSelectedWeapon.buyAmmoResource().cash + "";

                // Buying is enabled only without a golden clip and below 999. For example, 998
                // allows it, 999 shows 999 greyed, and with a golden clip 500 shows "~" greyed.
                if (!hasGoldenClip && currentSelectedWeapon.restAmmo < 999)
                {
                    restAmmoLabel.text = currentSelectedWeapon.restAmmo + "";
                    ammoBtnBackground.spriteName = "b1";
                    ammoBtnObj.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    if (currentSelectedWeapon.restAmmo > 999 || !hasGoldenClip)
                    {
                        restAmmoLabel.text = 999 + "";
                        ammoBtnBackground.spriteName = "grayBtn";
                        ammoBtnObj.GetComponent<Collider>().enabled = false;
                    }
                    else
                    {
                        restAmmoLabel.text = "~";

                        ammoBtnBackground.spriteName = "grayBtn";
                        ammoBtnObj.GetComponent<Collider>().enabled = false;
                    }
                }
            }
            else
            {
                ammoSign.spriteName = "oilSign";

                ammoObj.SetActive(true);
                ammoBtnObj.SetActive(true);
                ammoPriceLabel.text = currentSelectedWeapon.buyAmmoResource().cash + "";

                // Without a golden clip, oil up to 999 keeps buying enabled and shows truncated to
                // int. Above 999 shows 999 greyed; with a golden clip and 999 or less it shows "~"
                // greyed.
                if (!hasGoldenClip && GameSetting.GetInstance().playerConfiguration.oil <= 999)
                {
                    restAmmoLabel.text = ((int)GameSetting.GetInstance().playerConfiguration.oil) + "";
                    ammoBtnBackground.spriteName = "b1";
                    ammoBtnObj.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    if (GameSetting.GetInstance().playerConfiguration.oil > 999)
                    {
                        restAmmoLabel.text = 999 + "";
                        ammoBtnBackground.spriteName = "grayBtn";
                        ammoBtnObj.GetComponent<Collider>().enabled = false;
                    }
                    else
                    {
                        restAmmoLabel.text = "~";

                        ammoBtnBackground.spriteName = "grayBtn";
                        ammoBtnObj.GetComponent<Collider>().enabled = false;
                    }
                }
            }
        }

        // While unowned, these three weapons hide the price and move the button label to y 6;
        // OnUpgradeBuy sends them to the ChrisWeapon scene instead of a price popup.
        if (!currentSelectedWeapon.hasWeapon())
        {
            if (currentSelectedWeapon.name == "AK47_2" || currentSelectedWeapon.name == "Shotgun_2" || currentSelectedWeapon.name == "zuolun_2")
            {
                weaponResourceLabel.gameObject.SetActive(false);
                upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, 6, 0);
            }
            else {
                weaponResourceLabel.gameObject.SetActive(true);
                upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, -9.3f, 0);
            }
        }
        else {
            weaponResourceLabel.gameObject.SetActive(true);
            upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, -9.3f, 0);
        }

        // On upgrade, the damage label and four bars animate to the new values over one second;
        // otherwise any running animations are cleared and values are set directly.
        if (isUpgrade)
        {
            damageLabel.aimTo(currentSelectedWeapon.Rdamage, 1.0f);
            accProgress.aimTo(currentSelectedWeapon.Racc, currentSelectedWeapon.NextLevelRacc, 1.0f);
            fireProgress.aimTo(currentSelectedWeapon.RfireRate, currentSelectedWeapon.NextLevelRfireRate, 1.0f);
            reloadProgress.aimTo(currentSelectedWeapon.RreloadRate, currentSelectedWeapon.NextLevelRreloadRate, 1.0f);
            clipProgress.aimTo(currentSelectedWeapon.Rammo, currentSelectedWeapon.NextLevelRammo, 1.0f);
        }
        else
        {
            damageProgress.clearAim();
            accProgress.clearAim();
            fireProgress.clearAim();
            reloadProgress.clearAim();
            clipProgress.clearAim();

            damageLabel.setTargetNum(currentSelectedWeapon.Rdamage);
            accProgress.rate = currentSelectedWeapon.Racc;
            fireProgress.rate = currentSelectedWeapon.RfireRate;
            reloadProgress.rate = currentSelectedWeapon.RreloadRate;
            clipProgress.rate = currentSelectedWeapon.Rammo;

            // Unowned weapons show no next-level preview on the bars.
            if (!currentSelectedWeapon.hasWeapon())
            {
                nextDamageLabel.text = String.Empty;
                accProgress.nextLevelRate = 0;
                fireProgress.nextLevelRate = 0;
                reloadProgress.nextLevelRate = 0;
                clipProgress.nextLevelRate = 0;
            }
            else
            {
                if (currentSelectedWeapon.isTopLevel)
                {
                    nextDamageLabel.text = String.Empty;
                }
                accProgress.nextLevelRate = currentSelectedWeapon.NextLevelRacc;
                fireProgress.nextLevelRate = currentSelectedWeapon.NextLevelRfireRate;
                reloadProgress.nextLevelRate = currentSelectedWeapon.NextLevelRreloadRate;
                clipProgress.nextLevelRate = currentSelectedWeapon.NextLevelRammo;
            }

        }

        // The damage preview shows the gain to the next level, for example 40 to 46 shows "+6"; it
        // is blanked for unowned or top-level weapons.
        nextDamageLabel.text = "+" + (currentSelectedWeapon.NextLevelRdamage - currentSelectedWeapon.Rdamage);

        if (!currentSelectedWeapon.hasWeapon())
        {
            nextDamageLabel.text = String.Empty;
        }
        else if (currentSelectedWeapon.isTopLevel)
        {
            nextDamageLabel.text = String.Empty;
        }

        // The buff icon shows while the player owns a golden bullet item.
        if (GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0)
        {
            buffUp.gameObject.SetActive(true);
        }
        else
        {
            buffUp.gameObject.SetActive(false);
        }

        // Bars scale to the weapon's max ratios with an 8-unit margin and height 12.
        accProgressBg.transform.localScale = new Vector3(currentSelectedWeapon.maxRacc * maxProcessBgWidth + 8, 12);
        fireProgressBg.transform.localScale = new Vector3(currentSelectedWeapon.maxRfireRate * maxProcessBgWidth + 8, 12);
        reloadProgressBg.transform.localScale = new Vector3(currentSelectedWeapon.maxRreloadRate * maxProcessBgWidth + 8, 12);
        clipProgressBg.transform.localScale = new Vector3(currentSelectedWeapon.maxRammo * maxProcessBgWidth + 8, 12);

        // Ratio of real screen height to the UI root's manual height, given to each bar; for
        // example 1080 / 720 = 1.5.
        float screenHeightRate = Screen.height / (float)root.manualHeight;

        accProgress.screenRate = screenHeightRate;
        fireProgress.screenRate = screenHeightRate;
        reloadProgress.screenRate = screenHeightRate;
        clipProgress.screenRate = screenHeightRate;

        // On upgrade, the 3D effect waits one second, the length of the stat animations.
        if (isUpgrade)
        {
            yield return new WaitForSeconds(1);
            weaponUI3DController.ShowUpgrade();
        }

        // The top bar is asked by message to refresh user info at the end, after any wait.
        topBar.SendMessage("updateUserInfo");
    }

    public virtual void OnUpgradeBuy()
    {
        // While isInUpgrading is set, no popup or scene change happens.
        if (isInUpgrading)
        {
            return;
        }

        // Unowned AK47_2, Shotgun_2 and zuolun_2 are not bought here. The weapon goes through
        // transmitObject, the ChrisWeapon scene loads, and the loading indicator shows.
        if (!currentSelectedWeapon.hasWeapon())
        {
            if (currentSelectedWeapon.name == "AK47_2")
            {
                LevelController.GetInstance().transmitObject = currentSelectedWeapon;
                LevelController.GetInstance().loadLevelAsync("ChrisWeapon");

                topBar.GetComponent<TopBarLogic>().showLoading();

                return;
            }
            if (currentSelectedWeapon.name == "Shotgun_2")
            {
                LevelController.GetInstance().transmitObject = currentSelectedWeapon;
                LevelController.GetInstance().loadLevelAsync("ChrisWeapon");

                topBar.GetComponent<TopBarLogic>().showLoading();
                return;
            }
            if (currentSelectedWeapon.name == "zuolun_2")
            {
                LevelController.GetInstance().transmitObject = currentSelectedWeapon;
                LevelController.GetInstance().loadLevelAsync("ChrisWeapon");

                topBar.GetComponent<TopBarLogic>().showLoading();
                return;
            }
        }

        // Top-level weapons open nothing. Otherwise a confirm popup is made under popupParent at z
        // −5, named with a _C suffix, given the weapon and this manager, then filled by
        // updateData.
        if (!currentSelectedWeapon.isTopLevel)
        {
            Transform popup = Instantiate(weaponBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
            popup.gameObject.SetActive(true);
            popup.parent = popupParent;
            popup.localScale = new Vector3(1, 1, 1);
            popup.localPosition = new Vector3(popup.localPosition.x, popup.localPosition.y, -5);

            popup.gameObject.name = weaponBuyConfirm.gameObject.name + "_C";

            WeaponBuyConfirmLogic logic = popup.gameObject.GetComponent<WeaponBuyConfirmLogic>();
            logic.weapon = currentSelectedWeapon;
            logic.weaponManagerLogic = this;

            logic.updateData();
        }


    }

    /// <summary>
    /// Opens the equip slot chooser for the selected weapon; also reached after a successful buy or
    /// unlock and through updateUnlockItemSlotForce.
    /// </summary>
    public void OnEquip()
    {
        Transform popup = Instantiate(chooseEquipWeaponIndex, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        popup.gameObject.SetActive(true);
        popup.gameObject.name = chooseEquipWeaponIndex.gameObject.name + "_C";

        popup.parent = popupParent;
        popup.localScale = new Vector3(1, 1, 1);
        popup.localPosition = new Vector3(popup.localPosition.x, popup.localPosition.y, -5);

        ChooseEquipIndexController logic = popup.gameObject.GetComponent<ChooseEquipIndexController>();
        logic.weapon = currentSelectedWeapon;
        logic.weaponManagerLogic = this;

        logic.updateData();
    }

    // Update is called once per frame
    void Update()
    {
        // The cursor lock is released every frame while this screen runs.
        Screen.lockCursor = false;
    } 

    /// <summary>
    /// The shortage popup gets this GameObject as pushNotificationObject. The two OnPushToBank
    /// handlers below load the shop scene with "bank" or "bank_cash" passed through transmitObject.
    /// </summary>
    public void ShowLuckOfMoney(Resource r)
    {
        GameObject window = Instantiate(luckOfMoneyGameObject) as GameObject;
        window.transform.parent = popupParent;
        window.transform.localPosition = new Vector3(0, 0, 0);
        window.transform.localScale = new Vector3(1, 1, 1);

        window.GetComponent<LuckOfMoneyController>().pushNotificationObject = gameObject;
        window.GetComponent<LuckOfMoneyController>().resource = r;
        window.GetComponent<LuckOfMoneyController>().updateData();
    }

    public void OnPushToBankLuckOfMoney()
    {
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        topBar.GetComponent<TopBarLogic>().showLoading();
    }

    public void OnPushToBankLuckOfMoneyCash()
    {
        LevelController.GetInstance().transmitObject = "bank_cash";
        LevelController.GetInstance().loadLevelAsync("shop");
        topBar.GetComponent<TopBarLogic>().showLoading();
    }

    public void OnBuyAmmo()
    {
        // On success, the panel refreshes and a "+buyAmmoCount" label rises from (38, 19) under
        // weaponFlyingAmmoParent for one second; on failure, the shortage popup shows the ammo
        // price.
        if (GameSetting.GetInstance().buyAmmo(currentSelectedWeapon))
        {
            updateWeaponData(false);

            GameObject ammo = Instantiate(weaponFlyingAmmo) as GameObject;
            ammo.transform.parent = weaponFlyingAmmoParent;
            ammo.transform.localPosition = new Vector3(38f, 19f, 0);
            ammo.transform.localScale = new Vector3(1, 1, 1);

            ammo.GetComponent<WeaponFlyingAmmoController>().startAnim(currentSelectedWeapon.buyAmmoCount, 1);
        }
        else
        {
            ShowLuckOfMoney(currentSelectedWeapon.buyAmmoResource());
        }
    }

    public void ShowUnlockRightWeaponSlot()
    {
        GameObject window = Instantiate(unlockRightWeaponSlotGameObject) as GameObject;
        window.transform.parent = popupParent;
        window.transform.localPosition = new Vector3(0, 0, 0);
        window.transform.localScale = new Vector3(1, 1, 1);

        // The unlock popup gets this object to update and the player's right weapon slot.
        window.GetComponent<UnlockItemConfirm>().updateObject = gameObject;
        window.GetComponent<UnlockItemConfirm>().slot = GameSetting.GetInstance().playerConfiguration.rightWeapon;
        window.GetComponent<UnlockItemConfirm>().updateData();
    }

    public void updateUnlockItemSlotForce()
    {
        this.OnEquip();
    }

}
