/*
 * Builds three slot reels at Start by filling each UIGrid with sprite items from its name list,
 * and starts a reel spinning on request by calling startSlot on that grid's SlotGrid. Each reel
 * gets three more items than it has names, wrapping back to the first names, which lets SlotGrid
 * loop the strip by shifting it back one full list length. OnBack returns to the previous level
 * through LevelController.
 */
using UnityEngine;

public class SlotController : MonoBehaviour {

    public UIGrid leftGrid;
	public UIGrid midGrid;
	public UIGrid rightGrid;
		
	private string[] leftSpinItems =
	{
		"newslots_item_20",
		"newslots_item_21",
		"newslots_item_22",
		"newslots_item_23",
		"newslots_item_24"
	};
	
	private string[] midSpinItems =
	{
		"newslots_item_25",
		"newslots_item_26",
		"newslots_item_27",
		"newslots_item_28",
		"newslots_item_29",
		"newslots_item_30",
		"newslots_item_31",
		"newslots_item_32",
		"newslots_item_33"
	};
	
	private string[] rightSpinItems =
	{
		"newslots_item_25",
		"newslots_item_26",
		"newslots_item_27",
		"newslots_item_28",
		"newslots_item_29",
		"newslots_item_30",
		"newslots_item_31",
		"newslots_item_32",
		"newslots_item_33"
	};
	
	private Vector3 spinItemDefaultPosition = new Vector3(0.0f, -0.1224549f, -0.9999964f);
	private Vector3 spinItemDefaultScale = new Vector3(0.9124998f, 0.4625f, 1.0f);
	

	private float zeroSpinGridY;
	
	public GameObject spinItem;

	// Use this for initialization
	void Start () {
        initSpinItems(leftGrid, leftSpinItems);
		initSpinItems(midGrid, midSpinItems);
		initSpinItems(rightGrid, rightSpinItems);
		zeroSpinGridY = leftGrid.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
 
    /// <summary>
    /// Existing children are destroyed first, though Unity only removes them at the end of the
    /// frame. The spinItem prefab must carry a UISprite. With 5 names, n runs 0..7 and i gives
    /// 0,1,2,3,4,0,1,2.
    /// </summary>
    void initSpinItems(UIGrid grid, string[] spriteNames) {
        foreach (Transform child in grid.transform) {
            Destroy(child.gameObject);
        }
        
        for (int n = 0; n < spriteNames.Length + 3; n++) {
            int i = n % spriteNames.Length;
            GameObject item = Instantiate(spinItem) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localScale = spinItem.transform.localScale;
            
            UISprite sprite = item.GetComponent<UISprite>();
            
            sprite.spriteName = spriteNames[i];
        }
        
        grid.Reposition();
    }
        
	public void OnSpinLeft() {
		SlotGrid slotGrid = leftGrid.gameObject.GetComponent<SlotGrid>();
        
        // Spins for 3.5 to 4 seconds; the random part varies where each reel stops.
        slotGrid.startSlot(3.0f + Random.Range(0.5f, 1.0f));
	}
	
	public void OnSpinMid() {
		Debug.Log ("MID:" + midGrid.transform.position.x + " " + midGrid.transform.position.y);
		
		SlotGrid slotGrid = midGrid.gameObject.GetComponent<SlotGrid>();
        
		slotGrid.startSlot(3.0f + Random.Range(0.5f, 1.0f));
	}
	
	public void OnSpinRight() {
		SlotGrid slotGrid = rightGrid.gameObject.GetComponent<SlotGrid>();
        
        slotGrid.startSlot(3.0f + Random.Range(0.5f, 1.0f));
	}
	

		
	public void OnBack(){
		LevelController.GetInstance().backLastLevel();
	}
}
