/*
 * Confirmation popup for buying, unlocking or upgrading one weapon. WeaponManagerLogic creates it,
 * sets weapon and weaponManagerLogic, then calls updateData to fill in the prompt, price, stars
 * and stat bars. OnConfirm tries the purchase through weapon.buy. If that fails, it hands the
 * next-level resource to the manager's shortage popup. If it succeeds, it plays a sound and then
 * either opens the equip chooser (buy or unlock) or refreshes the manager with the upgrade
 * animation. OnConfirm and OnClose both destroy the popup.
 */
using UnityEngine;

public class WeaponBuyConfirmLogic : MonoBehaviour {
    /// <summary>
    /// Width in UI units of a stat background bar at a max ratio of 1; updateData multiplies each
    /// weapon max ratio by it.
    /// </summary>
    public float maxProcessBgWidth = 137;
    public WeaponManagerLogic weaponManagerLogic;
    public UserWeapon weapon;
    public UILabel description;
    public UILabel priceLabel;

    public UISprite priceSprite;
    public UISprite weaponSprite;
    public UILabel weaponName;
    public WeaponUIProgress damageProgress;
    public WeaponUIProgress accProgress;
    public WeaponUIProgress fireProgress;
    public WeaponUIProgress reloadProgress;
    public WeaponUIProgress clipProgress;
    public UISprite damageProgressBg;
    public UISprite accProgressBg;
    public UISprite fireProgressBg;
    public UISprite reloadProgressBg;
    public UISprite clipProgressBg;
    public UIWeaponStarController star;
    /// <summary>
    /// Set by updateData: true for buy or unlock, false for upgrade; decides what OnConfirm does
    /// after a successful purchase.
    /// </summary>
    public bool isBuyOrUnlock;
    public AudioClip successClip;
    public UILabel damageLabel;

    // Use this for initialization
    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
        // Escape only closes the popup once the tutorial flag is set.
        if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
        {
            OnClose();
        }
	}

    public void updateData()
    {
        if (weapon != null)
        {
            string lType = "buy";
            // An unowned weapon shows zero filled stars; an owned one previews level+1, the level
            // the purchase would reach.
            if (!weapon.hasWeapon())
            {
                star.setStar(weapon.maxLevel, 0);
            }
            else
            {
                star.setStar(weapon.maxLevel, weapon.level+1);
            }
            // These checks run in order, so ownership wins: an owned weapon is labelled upgrade
            // even if it is also locked.
            isBuyOrUnlock = true;
            if (weapon.isLocked)
            {
                lType = "unlock";
                isBuyOrUnlock = true;
            }
            if (weapon.hasWeapon())
            {
                lType = "upgrade";
                isBuyOrUnlock = false;
            }
            description.text = "Are you sure to " + lType+"?";
            // Any cash cost means the price shows in cash, otherwise in gold; for example cash 0
            // and gold 500 shows the gold sprite with 500.
            if (weapon.nextLevelResource.cash > 0)
            {
                priceSprite.spriteName = "cash";
                priceLabel.text = weapon.nextLevelResource.cash+"";
            }
            else
            {
                priceSprite.spriteName = "gold";
                priceLabel.text = weapon.nextLevelResource.gold + "";
            }
            priceSprite.MakePixelPerfect();

            weaponName.text = weapon.showName;
            weaponSprite.spriteName = weapon.name;

            // Each background is the weapon's max ratio times maxProcessBgWidth plus an 11-unit
            // margin, 13 high; with the default 137, a ratio of 0.5 gives 79.5.
            damageProgressBg.transform.localScale = new Vector3(weapon.maxRdamage * maxProcessBgWidth + 11, 13);
            accProgressBg.transform.localScale = new Vector3(weapon.maxRacc * maxProcessBgWidth + 11, 13);
            fireProgressBg.transform.localScale = new Vector3(weapon.maxRfireRate * maxProcessBgWidth + 11, 13);
            reloadProgressBg.transform.localScale = new Vector3(weapon.maxRreloadRate * maxProcessBgWidth + 11, 13);
            clipProgressBg.transform.localScale = new Vector3(weapon.maxRammo * maxProcessBgWidth + 11, 13);

            // Next-level overlays are cleared and the bars take next-level values directly, so the
            // popup previews the state after purchase.
            damageProgress.nextLevelRate = 0;
            accProgress.nextLevelRate = 0;
            fireProgress.nextLevelRate = 0;
            reloadProgress.nextLevelRate = 0;
            clipProgress.nextLevelRate = 0;
            accProgress.rate = weapon.NextLevelRacc;
            fireProgress.rate = weapon.NextLevelRfireRate;
            reloadProgress.rate = weapon.NextLevelRreloadRate;
            clipProgress.rate = weapon.NextLevelRammo;

            
            damageLabel.text = weapon.NextLevelRdamage+"";
        }
    }


    public void OnClose()
    {
        Destroy(gameObject);
    }

    public void OnConfirm()
    {
        if (weapon != null)
        {
            // buy returns false when the purchase does not go through, which leads to the shortage
            // popup.
            bool isBuy = weapon.buy();
            if (!isBuy)
            {
                weaponManagerLogic.ShowLuckOfMoney(weapon.nextLevelResource);
            }
            else {
                NGUITools.PlaySound(successClip);
                // A new or unlocked weapon goes straight to the equip slot chooser; an upgrade
                // refreshes the manager's panel with the upgrade animation.
                if (isBuyOrUnlock)
                {
                    weaponManagerLogic.OnEquip();
                }
                else
                {
                    weaponManagerLogic.updateWeaponData(true);
                }
            }
        }
        // The popup is destroyed whatever the outcome, including when weapon is null.
        Destroy(gameObject);
    }
}
