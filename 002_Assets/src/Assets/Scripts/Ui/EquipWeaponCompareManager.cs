using UnityEngine;

public class EquipWeaponCompareManager : MonoBehaviour {

    public UserWeapon leftWeapon;
    public UserWeapon rightWeapon;


    public UISprite leftWeaponSprite;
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

    public float maxProcessBgWidth = 204;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //检测按下
        if (Input.GetKeyUp(KeyCode.Escape))
        {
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
            lap.rate = (float)leftWeapon.Racc;
            lfp.rate = (float)leftWeapon.RfireRate;
            lrp.rate = (float)leftWeapon.RreloadRate;
            lcp.rate = (float)leftWeapon.Rammo;

            ldp.nextLevelRate = 0;
            lap.nextLevelRate = 0;
            lfp.nextLevelRate = 0;
            lrp.nextLevelRate = 0;
            lcp.nextLevelRate = 0;

            ldg.transform.localScale = new Vector3((float)leftWeapon.maxRdamage*maxProcessBgWidth+8,13,0);
            lag.transform.localScale = new Vector3((float)leftWeapon.maxRacc*maxProcessBgWidth+8,13,0);
            lfg.transform.localScale = new Vector3((float)leftWeapon.maxRfireRate*maxProcessBgWidth+8,13,0);
            lrg.transform.localScale = new Vector3((float)leftWeapon.maxRreloadRate*maxProcessBgWidth+8,13,0);
            lcg.transform.localScale = new Vector3((float)leftWeapon.maxRammo*maxProcessBgWidth+8,13,0);

            rightWeaponSprite.spriteName = rightWeapon.name;
            damageR.text = rightWeapon.Rdamage.ToString();
            rdp.rate = rightWeapon.Rdamage;
            rap.rate = (float)rightWeapon.Racc;
            rfp.rate = (float)rightWeapon.RfireRate;
            rrp.rate = (float)rightWeapon.RreloadRate;
            rcp.rate = (float)rightWeapon.Rammo;

            rdp.nextLevelRate = 0;
            rap.nextLevelRate = 0;
            rfp.nextLevelRate = 0;
            rrp.nextLevelRate = 0;
            rcp.nextLevelRate = 0;

            rdg.transform.localScale = new Vector3((float)rightWeapon.maxRdamage*maxProcessBgWidth+8,13,0);
            rag.transform.localScale = new Vector3((float)rightWeapon.maxRacc*maxProcessBgWidth+8,13,0);
            rfg.transform.localScale = new Vector3((float)rightWeapon.maxRfireRate*maxProcessBgWidth+8,13,0);
            rrg.transform.localScale = new Vector3((float)rightWeapon.maxRreloadRate*maxProcessBgWidth+8,13,0);
            rcg.transform.localScale = new Vector3((float)rightWeapon.maxRammo*maxProcessBgWidth+8,13,0);

            nameLeft.text = leftWeapon.showName;
            nameRight.text = rightWeapon.showName;
            starLeft.setStar(leftWeapon.maxLevel,leftWeapon.level);
            starRight.setStar(rightWeapon.maxLevel, rightWeapon.level);
        }
    }

    public void OnClose() {
        Destroy(gameObject);
    }
}
