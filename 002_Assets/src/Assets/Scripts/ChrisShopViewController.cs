/*
 * Christmas shop screen that sells a random gift box and fixed-price items paid in Christmas
 * resources. Each purchase handler updates the player configuration in GameSetting and spawns a
 * popup by cloning a template next to it: a gift box, item box, weapon card or shortage notice. It
 * then refreshes the top bar through ct and the shop buttons through updateInfo. Gift box popups
 * call showBoxResourceAnim when closed, the money-shortage popup gets this object as its
 * notification target, and the bank handlers load the "shop" scene.
 */
using UnityEngine;
using System;

public class ChrisShopViewController : MonoBehaviour
{

    public ChrisTopBarViewController ct;
    public GameObject gbox;
    public GameObject ibox;
    public GameObject gWeaponSign;
    public AudioClip successClip;

    public GameObject r1Normal;
    public GameObject r1Acquired;
	
    public GameObject l2Normal;
    public GameObject l2Acquired;

    public GameObject r2Normal;
    public GameObject r2Acquired;

    public GameObject luckOfItemObject;
    public GameObject luckOfMoneyGameObject;

    public GameObject l1Free;
    public GameObject l1Gold1;
    public GameObject l1Gold2;

    /// <summary>
    /// Opening the shop sets the Christmas tutorial state to 4 and saves it at once.
    /// </summary>
    void Start()
    {
        ct.updateUserInfo();
        updateInfo();
        GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 4;
        GameSetting.GetInstance().save();
    }

    void Update()
    {
      
    }

    public void updateInfo()
    {
        // Only the first gift is free; once hasBuyChrisGift is set, the gold price buttons replace
        // the free one.
        if (GameSetting.GetInstance().playerConfiguration.hasBuyChrisGift)
        {
            l1Free.SetActive(false);
            l1Gold1.SetActive(true);
            l1Gold2.SetActive(true);
        }
        else
        {
            l1Free.SetActive(true);
            l1Gold1.SetActive(false);
            l1Gold2.SetActive(false);
        }
        // Each one-off item shows its acquired state as soon as the pack holds at least one;
        // bulletProofs index 2 is the armor sold by OnBuyGoldArmor.
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) <= 0)
        {
            r1Normal.SetActive(true);
            r1Acquired.SetActive(false);
        }
        else
        {
            r1Normal.SetActive(false);
            r1Acquired.SetActive(true);
        }
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) <= 0)
        {
            l2Normal.SetActive(true);
            l2Acquired.SetActive(false);
        }
        else
        {
            l2Normal.SetActive(false);
            l2Acquired.SetActive(true);
        }

        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) <= 0)
        {
            r2Normal.SetActive(true);
            r2Acquired.SetActive(false);
        }
        else
        {
            r2Normal.SetActive(false);
            r2Acquired.SetActive(true);
        }
       
       
    }

    public void OnBuyGift()
    {
        bool isfirst = false;
        // After the first gift, each box costs Resource(20, 0). If the player cannot cover that,
        // the shortage popup is shown and nothing else changes.
        if (GameSetting.GetInstance().playerConfiguration.hasBuyChrisGift)
        {
            if (GameSetting.GetInstance().playerConfiguration.resource >= new Resource(20,0))
            {
                GameSetting.GetInstance().playerConfiguration.resource -= new Resource(20, 0);
            }
            else
            {
                ShowLuckOfMoney(new Resource(20,0));
                return;
            }
        }
        else
        {
            // The first box is free and is flagged so that it always holds exactly one hat.
            GameSetting.GetInstance().playerConfiguration.hasBuyChrisGift = true;
            isfirst = true;
        }
        bool isWeapon = false;
        // A 0.001 chance, one box in a thousand on average, tries to award a weapon instead of
        // resources.
        if (UnityEngine.Random.value < 0.001f)
        {
            UserWeapon weapon = null;
            // Makes up to three random draws among three weapons, and draws may repeat. The first
            // drawn weapon the player does not own yet is given; if every draw hits an owned
            // weapon, the box falls back to resources.
            for (int id = 0; id < 3; id++)
            {
                
                switch (UnityEngine.Random.Range(0,3))
                {
                    case 0:
                        weapon = GameSetting.GetInstance().weaponWithName("Shotgun_2");
                        break;
                    case 1:
                        weapon = GameSetting.GetInstance().weaponWithName("zuolun_2");
                        break;
                    case 2:
                        weapon = GameSetting.GetInstance().weaponWithName("AK47_2");
                        break;
                }
                if (weapon != null && !weapon.hasWeapon())
                {
                    GameObject g = Instantiate(gWeaponSign) as GameObject;
                    g.transform.parent = gWeaponSign.transform.parent;
                    g.transform.localScale = new Vector3(1f, 1f, 1f);
                    g.transform.localPosition = gWeaponSign.transform.localPosition;
                    
                    g.SetActive(true);
                    g.GetComponent<ChrisShopGiftWeapon>().setWeaponInfo(weapon);
                    bool isSuccess = weapon.buy();
                    NGUITools.PlaySound(successClip, 1f, 1f);
                    isWeapon = true;
                    break;
                }
            }
        }
        if (!isWeapon)
        {
        	ChrisResource cr = new ChrisResource(0, 0, 0, 0);
	        // Integer Random.Range excludes its upper bound, so the box holds 2 or 3 distinct
	        // resource types, each with 1 to 3 units.
	        int totalItemRandom = UnityEngine.Random.Range(2, 4);
	        // The loop draws a type and sets its amount until enough distinct types are non-zero,
	        // and drawing a type again replaces its amount rather than adding to it. For example,
	        // with a target of 2, the draws snow=2, snow=1, tree=3 end with snow 1 and tree 3.
	        while (true)
	        {
	            int itemNum = 0;
	            if (cr.gingerbread > 0) itemNum++;
	            if (cr.snow > 0) itemNum++;
	            if (cr.tree > 0) itemNum++;
	            if (itemNum >= totalItemRandom) break;
	            switch (UnityEngine.Random.Range(0, 3))
	            {
	                case 0:
	                    cr.gingerbread = UnityEngine.Random.Range(1, 4);
	                    break;
	                case 1:
	                    cr.snow = UnityEngine.Random.Range(1, 4);
	                    break;
	                case 2:
	                    cr.tree = UnityEngine.Random.Range(1, 4);
	                    break;
	            }
	        }
	        // A 20% roll adds hats; when it succeeds, 80% give 1, 15% give 2 and 5% give 3.
	        if (UnityEngine.Random.value < 0.2f)
	        {
	            float r = UnityEngine.Random.value;
	            if (r < 0.8f)
	            {
	                cr.hat = 1;
	            }
	            else if (r < 0.95f)
	            {
	                cr.hat = 2;
	            }
	            else
	            {
	                cr.hat = 3;
	            }
	        }
	        // The free first box always sets hats to exactly 1, overriding the roll above.
	        if (isfirst)
	        {
	            cr.hat = 1;
	        }
	        GameObject g = Instantiate(gbox) as GameObject;
	        g.transform.parent = gbox.transform.parent;
	        g.transform.localScale = new Vector3(1f, 1f, 1f);
	        g.transform.localPosition = gbox.transform.localPosition;
	
	        g.SetActive(true);
	        // The popup gets this controller so that its OnClose can refresh the top bar after
	        // crediting the resources.
	        g.GetComponent<ChrisGiftBoxViewController>().chrisShopViewController = this;
	        g.GetComponent<ChrisGiftBoxViewController>().showGift(cr);
        }
        // The gift price deduction and the hasBuyChrisGift flag are saved here, before the popup
        // is closed.
        updateInfo();
        GameSetting.GetInstance().save();
        ct.updateUserInfo();
    }

    public void OnBuyGoldArmor()
    {
        // Armor can be bought only while the pack holds none; otherwise the click only refreshes
        // the display.
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) <= 0)
        {
            // Each price is a ChrisResource that tryToBuy checks and deducts as a whole.
            ChrisResource cr = new ChrisResource(0, 10, 0, 10);
            if(tryToBuy(cr))
            {
                // On success, one item is granted and shown in the item popup; on a shortage, the
                // not-enough-items notice appears.
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2],1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2], 1);
            }
            else
            {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }
    public void OnBuyGoldClip()
    {
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) <= 0)
        {
            ChrisResource cr = new ChrisResource(20, 0, 0, 15);
            if(tryToBuy(cr))
            {
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenClip,1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.goldenClip, 1);
            }
            else
            {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }

    public void OnBuyGoldBullets()
    {
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) <= 0)
        {
            ChrisResource cr = new ChrisResource(0, 0, 20, 10);
            if(tryToBuy(cr))
            {
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenBullet,1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.goldenBullet, 1);
            }
            else
            {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }

    public void OnBuyFake()
    {
        // The decoy and time-freeze items have no ownership check and grant 5 per purchase.
        ChrisResource cr =new ChrisResource(0, 5, 5, 0);
        if (tryToBuy(cr))
        {
            GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget,5);
            ShowItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget, 5);
        }
        else
        {
            ShowLuck();
        }
        ct.updateUserInfo();
        updateInfo();
    }

    public void OnBuyTime()
    {
        ChrisResource cr = new ChrisResource(5, 0, 5, 0);
        if (tryToBuy(cr))
        {
            GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.timeFreeze,5);
            ShowItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze, 5);
        }
        else
        {
            ShowLuck();
        }
        ct.updateUserInfo();
        updateInfo();
    }

    /// <summary>
    /// Deducts the price only when the total covers it, as judged by ChrisResource's &gt;=
    /// operator. Otherwise it returns false and leaves the balance untouched.
    /// </summary>
    private bool tryToBuy(ChrisResource r)
    {
        if (GameSetting.GetInstance().playerConfiguration.chrisResource >= r)
        {
            GameSetting.GetInstance().playerConfiguration.chrisResource -= r;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnWeapon()
    {
        // Loads the "ChrisWeapon" scene without setting transmitObject.
        LevelController.GetInstance().loadLevelAsync("ChrisWeapon");
    }

    public void showBoxResourceAnim()
    {
        ct.updateUserInfo();
    }

    /// <summary>
    /// The item popup is cloned from ibox but placed under gbox's parent at gbox's position.
    /// </summary>
    private void ShowItem(WeaponConfiguration.ShopItem item, int num)
    {
        GameObject g = Instantiate(ibox) as GameObject;
        g.transform.parent = gbox.transform.parent;
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        g.transform.localPosition = gbox.transform.localPosition;

        g.SetActive(true);
        g.GetComponent<ChrisItemBoxViewController>().chrisShopViewController = this;
        g.GetComponent<ChrisItemBoxViewController>().showItem(item, num);
    }

    private void ShowLuck()
    {
        GameObject g = Instantiate(luckOfItemObject)as GameObject;
        g.transform.parent = luckOfItemObject.transform.parent;
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        g.transform.localPosition = luckOfItemObject.transform.localPosition;
        g.SetActive(true);
    }

    /// <summary>
    /// The popup is given this object as its notification target and the missing price, and it is
    /// updated before it is activated.
    /// </summary>
    public void ShowLuckOfMoney(Resource r)
    {
        GameObject g = Instantiate(luckOfMoneyGameObject) as GameObject;
        g.transform.parent = luckOfMoneyGameObject.transform.parent;
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        g.transform.localPosition = luckOfMoneyGameObject.transform.localPosition;
        g.GetComponent<LuckOfMoneyController>().pushNotificationObject = gameObject;
        g.GetComponent<LuckOfMoneyController>().resource = r;
        g.GetComponent<LuckOfMoneyController>().updateData();
        g.SetActive(true);
    }

    public void OnPushToBankLuckOfMoney()
    {
		// The string is passed through LevelController to the "shop" scene, which loads
		// asynchronously while the top bar shows its loading indicator; the cash variant below
		// passes "bank_cash".
		LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        ct.GetComponent<ChrisTopBarViewController>().showLoading();
    }

	public void OnPushToBankLuckOfMoneyCash()
	{
		LevelController.GetInstance().transmitObject = "bank_cash";
		LevelController.GetInstance().loadLevelAsync("shop");
		ct.GetComponent<ChrisTopBarViewController>().showLoading();
	}
}
