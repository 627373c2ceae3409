/*
 * Fills a side-by-side comparison of leftWeapon and rightWeapon. UpdateData does nothing unless
 * both are set. For each side it writes the sprite, damage label, name and stars, feeds Rdamage,
 * Racc, RfireRate, RreloadRate and Rammo into five WeaponUIProgress bars with nextLevelRate
 * zeroed, and sizes one background sprite per bar from the matching max value. Escape or OnClose
 * destroys the whole panel.
 */
using UnityEngine;

public class EquipWeaponCompareManager : MonoBehaviour {

    public UserWeapon leftWeapon;
    public UserWeapon rightWeapon;


    public UISprite leftWeaponSprite;
    /// <summary>
    /// ldp, lap, lfp, lrp and lcp receive leftWeapon's Rdamage, Racc, RfireRate, RreloadRate and
    /// Rammo in that order; the r-prefixed bars below do the same for rightWeapon.
    /// </summary>
    public WeaponUIProgress ldp;
    public WeaponUIProgress lap;
    public WeaponUIProgress lfp;
    public WeaponUIProgress lrp;
    public WeaponUIProgress lcp;

    public UISprite rightWeaponSprite;
    public WeaponUIProgress rdp;
    public WeaponUIProgress rap;
    public WeaponUIProgress rfp;
    public WeaponUIProgress rrp;
    public WeaponUIProgress rcp;

    /// <summary>
    /// These sprites get only their x scale from the weapon's max values; height is fixed at 13.
    /// </summary>
    public UISprite ldg;
    public UISprite lag;
    public UISprite lfg;
    public UISprite lrg;
    public UISprite lcg;

    public UISprite rdg;
    public UISprite rag;
    public UISprite rfg;
    public UISprite rrg;
    public UISprite rcg;

    public UILabel nameLeft;
    public UILabel nameRight;

    public UIWeaponStarController starLeft;
    public UIWeaponStarController starRight;

    public UILabel damageL;
    public UILabel damageR;

    /// <summary>
    /// This is the width for a max value of 1. For example, maxRdamage 0.5 gives 0.5 * 204 + 8 =
    /// 110 units.
    /// </summary>
    public float maxProcessBgWidth = 204;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //检测按下
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored until the tutorials are over.
            if (GameSetting.GetInstance().isTutorialsOver)
                OnClose();
        }
	}

    public void UpdateData() {
        if (leftWeapon != null && rightWeapon != null)
        {
            leftWeaponSprite.spriteName = leftWeapon.name;
            damageL.text = leftWeapon.Rdamage.ToString();
            ldp.rate = leftWeapon.Rdamage;
            lap.rate = leftWeapon.Racc;
            lfp.rate = leftWeapon.RfireRate;
            lrp.rate = leftWeapon.RreloadRate;
            lcp.rate = leftWeapon.Rammo;

            ldp.nextLevelRate = 0;
            lap.nextLevelRate = 0;
            lfp.nextLevelRate = 0;
            lrp.nextLevelRate = 0;
            lcp.nextLevelRate = 0;

            // The constant 8 is added on top of the scaled width, so a max of 0 still leaves an
            // 8-unit-wide background.
            ldg.transform.localScale = new Vector3(leftWeapon.maxRdamage*maxProcessBgWidth+8,13,0);
            lag.transform.localScale = new Vector3(leftWeapon.maxRacc*maxProcessBgWidth+8,13,0);
            lfg.transform.localScale = new Vector3(leftWeapon.maxRfireRate*maxProcessBgWidth+8,13,0);
            lrg.transform.localScale = new Vector3(leftWeapon.maxRreloadRate*maxProcessBgWidth+8,13,0);
            lcg.transform.localScale = new Vector3(leftWeapon.maxRammo*maxProcessBgWidth+8,13,0);

            rightWeaponSprite.spriteName = rightWeapon.name;
            damageR.text = rightWeapon.Rdamage.ToString();
            rdp.rate = rightWeapon.Rdamage;
            rap.rate = rightWeapon.Racc;
            rfp.rate = rightWeapon.RfireRate;
            rrp.rate = rightWeapon.RreloadRate;
            rcp.rate = rightWeapon.Rammo;

            rdp.nextLevelRate = 0;
            rap.nextLevelRate = 0;
            rfp.nextLevelRate = 0;
            rrp.nextLevelRate = 0;
            rcp.nextLevelRate = 0;

            rdg.transform.localScale = new Vector3(rightWeapon.maxRdamage*maxProcessBgWidth+8,13,0);
            rag.transform.localScale = new Vector3(rightWeapon.maxRacc*maxProcessBgWidth+8,13,0);
            rfg.transform.localScale = new Vector3(rightWeapon.maxRfireRate*maxProcessBgWidth+8,13,0);
            rrg.transform.localScale = new Vector3(rightWeapon.maxRreloadRate*maxProcessBgWidth+8,13,0);
            rcg.transform.localScale = new Vector3(rightWeapon.maxRammo*maxProcessBgWidth+8,13,0);

            nameLeft.text = leftWeapon.showName;
            nameRight.text = rightWeapon.showName;
            starLeft.setStar(leftWeapon.maxLevel,leftWeapon.level);
            starRight.setStar(rightWeapon.maxLevel, rightWeapon.level);
        }
    }

    public void OnClose() {
        // This destroys the GameObject this component sits on, which takes the whole comparison
        // view with it.
        Destroy(gameObject);
    }
}
