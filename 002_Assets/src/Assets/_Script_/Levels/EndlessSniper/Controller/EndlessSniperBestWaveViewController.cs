/*
 * Builds the reward popup for a reached endless wave. The caller sets wave, resource and exp and
 * then calls updateData, which clones originalItem once for each nonzero reward under itemParent
 * and lays the clones out. OnClose, also triggered by Escape, tells the UI manager and destroys
 * the popup.
 */
using UnityEngine;

public class EndlessSniperBestWaveViewController : MonoBehaviour {
	public int wave;
	public GameObject originalItem;
	
	public Transform itemParent;
	public UILabel titleLabel;
	
	public Resource resource;
	public int exp;
	
	public EndlessSniperUIManager endlessSniperUIManager;
	// Use this for initialization
	void Start () {
		
		
	}
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnClose ();
		}
	}
	
	/// <summary>
	/// Each call instantiates new items without clearing the old ones, so it is meant to run once
	/// after the public fields are set.
	/// </summary>
	public void updateData()
	{
		titleLabel.text = wave.ToString()+" wave reward";
		if(resource.cash>0)
		{
			GameObject cashItem = Instantiate(originalItem) as GameObject;
			// Setting parent keeps the world transform, so local scale and position are reset to
			// match the grid's space.
			cashItem.transform.parent = itemParent;
			cashItem.transform.localScale = new Vector3(1,1,1);
			cashItem.transform.localPosition = new Vector3(0,0,0);
			
			cashItem.GetComponent<LevelupItemController>().itemSprite.spriteName = "cash5";	
			cashItem.GetComponent<LevelupItemController>().numLabel.text = "x"+resource.cash;
		}
		
		if(resource.gold>0)
		{
			GameObject goldItem = Instantiate(originalItem) as GameObject;
			goldItem.transform.parent = itemParent;
			goldItem.transform.localScale = new Vector3(1,1,1);
			goldItem.transform.localPosition = new Vector3(0,0,0);
			
			goldItem.GetComponent<LevelupItemController>().itemSprite.spriteName = "gold5";	
			goldItem.GetComponent<LevelupItemController>().numLabel.text = "x"+resource.gold;
		}
		
		if(exp>0)
		{
			GameObject expItem = Instantiate(originalItem) as GameObject;
			expItem.transform.parent = itemParent;
			expItem.transform.localScale = new Vector3(1,1,1);
			expItem.transform.localPosition = new Vector3(0,0,0);
			
			expItem.GetComponent<LevelupItemController>().itemSprite.spriteName = "xp_big";	
			expItem.GetComponent<LevelupItemController>().numLabel.text = "x"+exp;
			
			// The experience icon skips bound fitting and uses its pixel-perfect size instead.
			expItem.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled = false;
			expItem.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
		}
		
		
		// Reposition runs after every clone exists, so the grid lays them all out together.
		itemParent.GetComponent<UIGridMid>().Reposition();
	}
	
	public void OnClose()
	{
		// The manager is notified before Destroy, while this component is still valid.
		endlessSniperUIManager.OnBestWaveClose();
		Destroy(gameObject);
	}

}
