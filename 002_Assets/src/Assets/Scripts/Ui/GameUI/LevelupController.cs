/*
 * Builds the level-up reward popup. updateData clones originalItem under itemParent once for each
 * non-empty part of award (item, cash, gold) and gives each clone a sprite name and an "x"+amount
 * label. Closing, by OnClose or by Escape once tutorials are over, sends OnLevelupClosed to the
 * score controller object and destroys the popup. award must be set before updateData is called.
 */
using UnityEngine;

public class LevelupController : MonoBehaviour {
	public GameObject originalItem;
	public Transform itemParent;
	public LevelupAwardConfiguration.LevelupAward award;
	public GameObject scoreControllerGameObject;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver) {
			OnClose();
		}
	}

	public void updateData(){
		// The item entry needs both an item and a positive count, and its sprite keeps
		// ScaleToFitBound.
		if (award.item!=null && award.itemNum>0) {
			GameObject g = Instantiate(originalItem) as GameObject;
			g.transform.parent = itemParent;
			g.transform.localScale = new Vector3(1,1,1);
			// Every clone starts at the parent's local origin; nothing in this method spreads the
			// clones apart.
			g.transform.localPosition = new Vector3(0,0,0);
			g.GetComponent<LevelupItemController>().itemSprite.spriteName = award.item.altasName;
			g.GetComponent<LevelupItemController>().numLabel.text = "x" + award.itemNum;
		}
		if (award.cash>0) {
			GameObject g = Instantiate(originalItem) as GameObject;
			g.transform.parent = itemParent;
			g.transform.localScale = new Vector3(1,1,1);
			g.transform.localPosition = new Vector3(0,0,0);
			g.GetComponent<LevelupItemController>().itemSprite.spriteName = "cash";
			g.GetComponent<LevelupItemController>().numLabel.text = "x" + award.cash;
			// The cash and gold icons switch ScaleToFitBound off and use their pixel-perfect size
			// instead. For example, cash 500 shows "x500".
			g.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled=false;
			g.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
		}
		if (award.gold>0) {
			GameObject g = Instantiate(originalItem) as GameObject;
			g.transform.parent = itemParent;
			g.transform.localScale = new Vector3(1,1,1);
			g.transform.localPosition = new Vector3(0,0,0);
			g.GetComponent<LevelupItemController>().itemSprite.spriteName = "gold";
			g.GetComponent<LevelupItemController>().numLabel.text = "x" + award.gold;
			g.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled=false;
			g.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
		}
	}


	public void OnClose(){
		// Sent before Destroy, with default options, so the score controller object must have a
		// receiver.
		scoreControllerGameObject.SendMessage("OnLevelupClosed");
		Destroy(gameObject);
	}
}
