/*
 * Popup that presents a weapon. setWeaponInfo fills in the price, name, sprite and five stat bars
 * from a UserWeapon, and sizes each bar's background to that stat's maximum. OnBuy passes the
 * weapon on through LevelController.transmitObject and opens the weapon manager through gameEntry.
 * Every exit destroys the popup, and Escape closes it only after tutorials are over.
 */
using UnityEngine;

public class NewWeaponNotification : MonoBehaviour {
	public GameEntry gameEntry;
	UserWeapon weapon;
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
	public float maxProcessBgWidth = 204;
	public UIWeaponStarController star;
	public UILabel damageLabel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver){
			OnClose();
		}
	}

	public void OnClose(){
		Destroy(gameObject);
	}
	
	public void setWeaponInfo(UserWeapon w){
		this.weapon = w;
		// A positive next-level gold cost is shown as gold; otherwise the cash cost is shown.
		if (w.nextLevelResource.gold>0) {
			priceSprite.spriteName = "gold";
			price.text = w.nextLevelResource.gold.ToString();
		}else{
			priceSprite.spriteName = "cash";
			price.text = w.nextLevelResource.cash.ToString();
		}
		name.text = w.showName;
		
		damageLabel.text = weapon.Rdamage.ToString();
		
		damageProgress.rate = weapon.Rdamage;
		accProgress.rate = weapon.Racc;
		fireProgress.rate = weapon.RfireRate;
		reloadProgress.rate = weapon.RreloadRate;
		clipProgress.rate = weapon.Rammo;
		
		// Zeroing the next-level rates makes the bars show only the current values.
		damageProgress.nextLevelRate = 0;
		accProgress.nextLevelRate = 0;
		fireProgress.nextLevelRate = 0;
		reloadProgress.nextLevelRate = 0;
		clipProgress.nextLevelRate = 0;
		
		weaponSprite.spriteName = weapon.name;
		
		// Width is the maximum rate × maxProcessBgWidth + 12 and height is 13. For example,
		// maxRdamage 0.5 gives 0.5*204+12 = 114.
		damageProgressBg.transform.localScale = new Vector3(weapon.maxRdamage*maxProcessBgWidth+12,13,0);
		accProgressBg.transform.localScale = new Vector3(weapon.maxRacc*maxProcessBgWidth+12,13,0);
		fireProgressBg.transform.localScale = new Vector3(weapon.maxRfireRate*maxProcessBgWidth+12,13,0);
		reloadProgressBg.transform.localScale = new Vector3(weapon.maxRreloadRate*maxProcessBgWidth+12,13,0);
		clipProgressBg.transform.localScale = new Vector3(weapon.maxRammo*maxProcessBgWidth+12,13,0);
		star.setStar(weapon.maxLevel,0);
	}

	public void OnBuy(){
		// If setWeaponInfo was never called, the popup only closes.
		if (weapon!=null) {
			// Stored before OnWeaponManager is called.
			LevelController.GetInstance().transmitObject = weapon;
			gameEntry.OnWeaponManager();
		}
		Destroy(gameObject);
	}
}
