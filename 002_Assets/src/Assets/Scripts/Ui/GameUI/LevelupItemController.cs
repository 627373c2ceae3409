using UnityEngine;

/// <summary>
/// Holds the icon and count label of one reward row filled by LevelupController.
/// </summary>
public class LevelupItemController : MonoBehaviour {
	public UISprite itemSprite;
	public UILabel numLabel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
