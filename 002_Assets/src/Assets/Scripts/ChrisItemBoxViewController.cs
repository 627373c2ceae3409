/*
 * Popup showing one bought shop item. showItem clones itemObject, uses the item's altasName as the
 * sprite and passes the count on; OnClose only destroys the popup.
 */
using UnityEngine;

public class ChrisItemBoxViewController : MonoBehaviour
{

    /// <summary>
    /// The item object.
    /// </summary>
    public GameObject itemObject;
    /// <summary>
    /// The parent.
    /// </summary>
    public Transform parent;
    public ChrisShopViewController chrisShopViewController;
    ChrisResource cr;
    void Start()
    {
       
    }

    void Update()
    {
       
    }

    public void showItem(WeaponConfiguration.ShopItem item,int num)
    {
        newItem(item.altasName, num);

    }

    void newItem(string name, int num)
    {
        GameObject g = Instantiate(itemObject)as GameObject;
        g.transform.parent = itemObject.transform.parent;
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        g.transform.localPosition = itemObject.transform.localPosition;

        g.SetActive(true);
        // The count label is shown only for more than one item, so a single purchase shows the
        // icon alone.
        g.GetComponent<ChrisGiftResourceItem>().num.gameObject.SetActive(num>1?true:false);
        g.GetComponent<ChrisGiftResourceItem>().setResource(name, num);
    }

    public void OnClose()
    {
        
        Destroy(gameObject);
    }
}
