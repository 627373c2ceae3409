/*
 * Shows one character item in the equip shop and sends its button press to the manager as a buy or
 * an equip. updateData compares the item with the player's pack items to choose the buy or equip
 * button, then checks the player's bullet proof, glove, golden clip or golden bullet slot to show
 * the equipped sign and hide the button. OnBuyOrEquip reads the isBuy flag that updateData sets.
 */
using UnityEngine;

public class EquipCharacterCell : MonoBehaviour {

	
	
	public EquipManagerLogic manager;
	
	public WeaponConfiguration.ShopItem characterItem;
	
	public UISprite characterSprite;
	
	public UILabel characterLabel;
	
	public UISprite btnSprite;
	
	
	/// <summary>
	/// Set only by updateData, to true when the pack has no item with this id; until then it is
	/// false, so a press equips.
	/// </summary>
	public bool  isBuy;
	
	
	public UISprite equipedSign;
	
	
	public UILabel description;
	
	
	public UICalcExpression bg;
	
	public UICalcExpression left;
	
	public UICalcExpression right;
	// Use this for initialization
	void Start () {
		// Each expression builds its stack before its values are calculated.
		bg.buildStack();
		left.buildStack();
		right.buildStack();
		bg.CalcValues();	
		left.CalcValues();	
		right.CalcValues();	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void  OnBuyOrEquip (){
		
		
		//if is buy	
		if(isBuy){
		
			manager.OnBuyCharacter(characterItem);
		}else{
			manager.OnEquipCharacter(characterItem);
		}
	}
	public void updateData (){//when catalog data and gameitem instance all loaded,we can update data
				if(characterItem != null){
					//characterItem.inventory is invild to use,so we check the game item instance	
					if(GameSetting.GetInstance().GetPackItem(characterItem.id)==null){//is not buyed
						isBuy = true;
						btnSprite.spriteName = "buy_btn";
						
						// Setting name through the component renames the button's game object, the
						// parent of btnSprite.
						btnSprite.transform.parent.GetComponent<UIButtonPressState>().name = "buy_btn_force";
					}else{
						isBuy = false;
						btnSprite.spriteName = "equip_btn";
						btnSprite.transform.parent.GetComponent<UIButtonPressState>().name = "equip_btn_force";
					}
				
				
				
					// Only the block matching the item's type changes the sign and button; an item
					// of none of the four types keeps their current state.
					if(characterItem is WeaponConfiguration.BulletProof){
						
						if(GameSetting.GetInstance().playerConfiguration.bulletProof.itemId == characterItem.id){//the item is equiped
							equipedSign.gameObject.SetActive(true);
							
							btnSprite.transform.parent.gameObject.SetActive(false);
						}else{//is not equiped 
							equipedSign.gameObject.SetActive(false);
							
							btnSprite.transform.parent.gameObject.SetActive(true);	
						}
					}
					
					
					
				if(characterItem is WeaponConfiguration.Glove){
						
						if(GameSetting.GetInstance().playerConfiguration.glove.itemId == characterItem.id){//the item is equiped
							equipedSign.gameObject.SetActive(true);
							
							btnSprite.transform.parent.gameObject.SetActive(false);
						}else{//is not equiped 
							equipedSign.gameObject.SetActive(false);
							
							btnSprite.transform.parent.gameObject.SetActive(true);	
						}
					}
					
				if(characterItem is WeaponConfiguration.GoldenClip){
						
						if(GameSetting.GetInstance().playerConfiguration.goldenClip.itemId == characterItem.id){//the item is equiped
							equipedSign.gameObject.SetActive(true);
							
							btnSprite.transform.parent.gameObject.SetActive(false);
						}else{//is not equiped 
							equipedSign.gameObject.SetActive(false);
							
							btnSprite.transform.parent.gameObject.SetActive(true);	
						}
					}
				
				if(characterItem is WeaponConfiguration.GoldenBullet){
						
						if(GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId == characterItem.id){//the item is equiped
							equipedSign.gameObject.SetActive(true);
							
							btnSprite.transform.parent.gameObject.SetActive(false);
						}else{//is not equiped 
							equipedSign.gameObject.SetActive(false);
							
							btnSprite.transform.parent.gameObject.SetActive(true);	
						}
					}
					
					
					characterLabel.text = characterItem.name;
					
					characterSprite.spriteName = characterItem.altasName;
					
					
					description.text = GameSetting.GetInstance().wordManager.GetWord(characterItem.description);
					
					// Runs after the sprite name changes, so the size follows the new sprite.
					characterSprite.MakePixelPerfect();
					
				}
				

	}
}
