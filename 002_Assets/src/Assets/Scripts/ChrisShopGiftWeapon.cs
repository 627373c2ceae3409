/*
 * Card that announces a weapon won from the Christmas gift. setWeaponInfo fills the price, name,
 * damage, five stat bars and stars from a UserWeapon. OnBuy hands that weapon to LevelController
 * as the transmitted object, starts loading the "ChrisWeapon" scene asynchronously, and destroys
 * the card. Without a weapon, OnBuy only destroys the card.
 */
using UnityEngine;
using LitJson;

public class ChrisShopGiftWeapon : MonoBehaviour
{
    public GameEntry gameEntry;
    private UserWeapon weapon;
    public UISprite itemSprite;
    public UILabel name;
    public UILabel price;
    public UISprite priceSprite;
    public UISprite weaponSprite;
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
    public UILabel damageLabel;
    public float maxProcessBgWidth = 204;

	void Start () {
		
	}
	
	void Update () {
        // Escape closes the card only once the tutorial is over.
        if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
        {
            OnClose();
        }
	}

    public void OnClose()
    {
       Destroy(this.gameObject);
    }

    public void setWeaponInfo(UserWeapon w)
    {
        weapon = w;
        // Gold is shown when the next-level gold cost is positive; otherwise the cash cost is
        // shown.
        if (w.nextLevelResource.gold > 0)
        {
            priceSprite.spriteName = "gold";
            price.text = w.nextLevelResource.gold.ToString();
        }
        else
        {
            priceSprite.spriteName = "cash";
            price.text = w.nextLevelResource.cash.ToString();
        }

        name.text = w.showName;
        // The damage label shows the current damage rate, the same value its bar uses.
        damageLabel.text = weapon.Rdamage.ToString();
        damageProgress.rate = weapon.Rdamage;
        accProgress.rate = weapon.Racc;
        fireProgress.rate = weapon.RfireRate;
        reloadProgress.rate = weapon.RreloadRate;
        clipProgress.rate = weapon.Rammo;
        
		#region nextLevel Process bar

        // The next-level rates are set to zero so no upgrade preview is drawn.
        damageProgress.nextLevelRate = 0;
        accProgress.nextLevelRate = 0;
        fireProgress.nextLevelRate = 0;
        reloadProgress.nextLevelRate = 0;
        clipProgress.nextLevelRate = 0;

		#endregion


        weaponSprite.spriteName = weapon.name;
        // Bar backgrounds scale with the stat maximum plus a 12-unit margin, for example maxRacc
        // 0.25 gives 0.25 * 204 + 12 = 63 units wide.
        damageProgressBg.transform.localScale = new Vector3(w.maxRdamage * maxProcessBgWidth + 12, 13, 0f);
        accProgressBg.transform.localScale = new Vector3(w.maxRacc * maxProcessBgWidth + 12, 13, 0f);
        fireProgressBg.transform.localScale = new Vector3(w.maxRfireRate * maxProcessBgWidth + 12, 13, 0f);
        reloadProgressBg.transform.localScale = new Vector3(w.maxRreloadRate * maxProcessBgWidth + 12, 13, 0f);
        clipProgressBg.transform.localScale = new Vector3(w.maxRammo * maxProcessBgWidth + 12, 13, 0f);
        star.setStar(weapon.maxLevel, 0);
    }

    public void OnBuy()
    {
        if (weapon != null) {
            LevelController.GetInstance().transmitObject = weapon;
            LevelController.GetInstance().loadLevelAsync("ChrisWeapon");
        }      
		Destroy (this.gameObject);
    }

}
