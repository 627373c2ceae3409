/*
 * Shows one weapon row and decides what its right-hand button does. updateData picks one of three
 * states from ownership and the lock flag: owned (equip), unlocked but not owned (buy), or locked
 * (unlock, with the level label and lock badge). It sets sprites, name offset and gloss to match,
 * and records the choice in isEquipBtn, which OnEquipOrBuy reads to call either OnEquipWeapon or
 * showBuyConfirm on the manager. It then compares weapon with the GameSetting weapon for the
 * manager's lastForceSlotName to toggle the compare and right buttons. updateData must run before
 * a press so that isEquipBtn matches what is displayed.
 */
using UnityEngine;

public class EquipTableWeaponCell : MonoBehaviour {

    public EquipManagerLogic manager;

    public UILabel           nameLabel;
    public UISprite          weaponSprite;
    public UISprite          rightBtnBg;
    public GameObject        rightBtn;
    public UserWeapon        weapon;
    public UISprite          background;
    public GameObject        compareBtn;

    public UIWeaponStarController weaponStarController;
    public GameObject             lockItem;
    public UILabel                lockLabel;
    public UISprite               leftBg;

    /// <summary>
    /// Starts false, so a press before updateData has run goes to showBuyConfirm.
    /// </summary>
    private bool isEquipBtn;

    public UICalcExpression bg;
    public UICalcExpression left;
    public UICalcExpression right;

    public GameObject glossObject;

	// Use this for initialization
	void Start () {
        bg.buildStack();
        left.buildStack();
        right.buildStack();
        bg.CalcValues(); left.CalcValues(); right.CalcValues();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnEquipOrBuy() {
        if (isEquipBtn)
        {
            manager.OnEquipWeapon(weapon);
        }
        else {
            manager.showBuyConfirm(weapon);
        }
    }


    public void OnShowDetial()
    {
        
    }

    public void OnIntoWeaponView()
    {
        // The weapon reaches the next scene through LevelController's transmitObject, which must
        // be set before loadLevel.
        LevelController.GetInstance().transmitObject = weapon;
        LevelController.GetInstance().loadLevel("weapon");
    }

    public void updateData() {
        // Both weapon and manager are required; otherwise the row keeps its previous contents.
        if (weapon != null && manager != null)
        {
            nameLabel.text = weapon.showName;
            weaponSprite.spriteName = weapon.name;
            weaponStarController.setStar(weapon.maxLevel, weapon.level);
            if (weapon.hasWeapon())
            {
                isEquipBtn = true;
                rightBtnBg.spriteName = "equip_btn";
                // Each state writes a "_force" name through the button's UIButtonPressState that
                // matches the background sprite chosen on the line above.
                rightBtn.GetComponent<UIButtonPressState>().name = "equip_btn_force";
                leftBg.spriteName = "titleBgUnlock";
                lockItem.SetActive(false);
                // The name sits at x=12 in the owned and buyable states, and at x=47 in the locked
                // state, where lockItem is shown.
                nameLabel.transform.localPosition = new Vector3(12,-35,-3);
                glossObject.SetActive(false);
            }
            else {
                if (!weapon.isLocked) {
                    isEquipBtn = false;
                    rightBtnBg.spriteName = "buy_btn";
                    rightBtn.GetComponent<UIButtonPressState>().name = "buy_btn_force";
                    leftBg.spriteName = "titleBgUnlock";
                    lockLabel.text = weapon.unlockLevel.ToString();
                    lockItem.SetActive(false);
                    nameLabel.transform.localPosition = new Vector3(12,-35,-3);
                    glossObject.SetActive(true);
                }
                else
                {
                    isEquipBtn = false;
                    rightBtnBg.spriteName = "unlock_btn";
                    rightBtn.GetComponent<UIButtonPressState>().name = "unlock_btn_force";
                    leftBg.spriteName = "titleBgLock";
                    lockItem.SetActive(true);
                    lockLabel.text = weapon.unlockLevel.ToString();
                    nameLabel.transform.localPosition = new Vector3(47,-35,-3);
                    glossObject.SetActive(true);
                }
            }

            // Only the two slot names affect compareBtn; any other value leaves it as it was.
            if (manager.lastForceSlotName == "mainWeaponSlot")
            {
                if (GameSetting.GetInstance().mainWeapon == null || GameSetting.GetInstance().mainWeapon == weapon)
                {
                    compareBtn.SetActive(false);
                }
                else
                {
                    compareBtn.SetActive(true);
                }
            }

            if (manager.lastForceSlotName == "secondWeaponSlot")
            {
                // When secondWeapon is null, the block below still sets rightBtn active again, so
                // only compareBtn stays hidden.
                if (GameSetting.GetInstance().secondWeapon == null || GameSetting.GetInstance().secondWeapon == weapon )
                {
                    compareBtn.SetActive(false);
                    rightBtn.SetActive(false);
                }
                else
                {
                    compareBtn.SetActive(true);
                }
            }

            // This has the final say on rightBtn. It is hidden only when the row's weapon is the
            // one equipped in the focused slot, for example lastForceSlotName "mainWeaponSlot"
            // with mainWeapon == weapon.
            if ((manager.lastForceSlotName == "mainWeaponSlot" && GameSetting.GetInstance().mainWeapon == weapon) ||
                (manager.lastForceSlotName == "secondWeaponSlot" && GameSetting.GetInstance().secondWeapon == weapon))
            {
                rightBtn.SetActive(false);
            }
            else 
            {
                rightBtn.SetActive(true);
            }
        }
    }

    public void OnShowCompare()
    {
        manager.ShowCompare(weapon);
    }
}
