/*
 * Shows one weapon in the weapon list and passes clicks to WeaponManagerLogic.OnSelectWeapon.
 * updateData refreshes the new-item sign, the name and sprite, the frame and tint, and the lock
 * overlay from the current weapon.
 */
using UnityEngine;

public class WeaponScenTableCell : MonoBehaviour {
	public UserWeapon weapon;
	public UILabel nameLabel;
	public UISprite weaponSprite;
	public GameObject lockObject;

	public UILabel unlockLabel;
    public UISprite bg;
    public UISprite newSign;
    public WeaponManagerLogic weaponManagerLogic;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void updateData() {
		// With no weapon assigned, the cell keeps whatever it showed before.
		if (weapon == null) {
            return;   
        }

        if (GameSetting.GetInstance().isNewWeapon(weapon))
        {
            newSign.gameObject.SetActive(true);
        }
        else
        {
            newSign.gameObject.SetActive(false);
        }

	    nameLabel.text = weapon.showName;
        weaponSprite.spriteName = weapon.name;

		
		//代表武器选中
        if(weapon == weaponManagerLogic.currentSelectedWeapon)
        {
            bg.spriteName = "weaponFrameForce";
            weaponSprite.color = new Color(1f,1f,1f,1f);
        }
        else if (GameSetting.GetInstance().getPackItemNum(weapon.id) > 0)
        {
            bg.spriteName = "weaponFrame";
            weaponSprite.color = new Color(1f,1f,1f,1f);
        }
        else
        {
            bg.spriteName = "weaponFrame";
            weaponSprite.color = new Color(0.5f,0.5f,0.5f,0.5f);
        }

        // A locked weapon shows the player level needed to unlock it.
        if (weapon.isLocked) {
            unlockLabel.text = "Lv." + weapon.unlockLevel;
            lockObject.SetActive(true);
        } else {
            lockObject.SetActive(false);
        }

    }

	void OnClick() {
        Debug.Log("OnClick Weapon Cell");
        weaponManagerLogic.OnSelectWeapon(weapon);
	}
}
