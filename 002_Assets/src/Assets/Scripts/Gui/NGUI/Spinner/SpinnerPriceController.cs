/*
 * Shows a single spinner prize and lets the player close it. setSlotContent puts the won item's
 * sprite and count on screen. If the item is one of the listed gloves, bullet-proofs or golden
 * items and the pack already holds at least one, it instead shows that item's cash or gold
 * resource with a compensation message. OnClose runs from the Escape key once tutorials are over;
 * it tells spinnerManager the prize closed and then destroys this object.
 */
using UnityEngine;

public class SpinnerPriceController : MonoBehaviour {
	public SpinnerManager spinnerManager;

	public AudioClip clip;
	
	public UISprite sprite;
	
	public UILabel label;

	public string debugName;
	
	public UILabel hadWord;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is ignored while tutorials are still running, so the prize can only be closed
		// this way afterwards.
		if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver) {
			OnClose();
		}
	}
	
	public void OnClose() {
		// The manager is notified before the object goes away; Destroy itself is deferred until
		// the end of the frame.
		spinnerManager.OnClosePrize();
		Destroy(this.gameObject);
	}
	
	public void setSlotContent(int count, string name) {
		debugName = name;
		sprite.spriteName = name;
		
		// Zero resource by default; it is only read when a branch below matches and sets
		// hadWeapon.
		Resource hadResource = new Resource(0, 0);
		bool hadWeapon = false;
		// Each branch pairs one sprite name with one configured item and checks the pack count,
		// and the first match wins. For example, "glove2" with one gloves[1] already in the pack
		// takes gloves[1].resource as the compensation.
		if (name == "glove1" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[0].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.gloves[0].resource;
			hadWeapon = true;
		}
		else if (name == "glove2" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[1].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.gloves[1].resource;
			hadWeapon = true;
		}
		else if (name == "glove3" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[2].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.gloves[2].resource;
			hadWeapon = true;
		}
		
		else if (name == "bulletProof1" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].resource;
			hadWeapon = true;
		}
		else if (name == "bulletProof2" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].resource;
			hadWeapon = true;
		}
		else if (name == "bulletProof3" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].resource;
			hadWeapon = true;
		}
		
		else if (name == "goldenClip" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.goldenClip.resource;
			hadWeapon = true;
		}
		else if (name == "goldenBullet" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) > 0) {
			hadResource = GameSetting.GetInstance().weaponConfiguration.goldenBullet.resource;
			hadWeapon = true;
		}
		
		// For a normal prize, gold and cash show the bare count and other items show "*" plus the
		// count, so 5 becomes "*5". A count of zero or less hides the label.
		if (!hadWeapon) {
			if (count > 0) {
				if (name == "gold" || name == "cash") {
					label.text = count.ToString();
				} else {
					label.text = "*" + count.ToString();
				}
			} else {
				label.gameObject.SetActive(false);
			}
			
			hadWord.gameObject.SetActive(false);
		} else {
			hadWord.gameObject.SetActive(true);
			
			// Cash compensation wins: gold is shown only when the resource's cash is zero or less.
			// The sprite is also swapped to the matching currency icon.
			if (hadResource.cash > 0) {
				hadWord.text = "You already have this item. You get compensation of cash";
				sprite.spriteName = "cash5";
				label.text = hadResource.cash.ToString();
			} else {
				hadWord.text = "You already have this item. You get compensation of gold";
				sprite.spriteName = "gold5";
				label.text = hadResource.gold.ToString();
			}
		}
	}
}
