/*
 * Shows a Christmas resource gift as one cloned tile per non-zero amount, in hat, gingerbread,
 * snow, tree order. Closing adds the gift to the player's Christmas resources, saves, and destroys
 * the box. Unlike the shop's gift box, it notifies no other controller.
 */
using UnityEngine;

public class ChrisScoreGiftBoxViewController : MonoBehaviour
{

    /// <summary>
    /// The item object.
    /// </summary>
    public GameObject itemObject;
    /// <summary>
    /// The parent.
    /// </summary>
    public Transform parent;
    ChrisResource cr;
    void Start()
    {
       
    }

    void Update()
    {
       
    }

    public void showGift(ChrisResource r)
    {
        // The gift is kept so that OnClose can credit it, which means showGift must run before
        // OnClose.
        cr = r;
        if (r.hat > 0)
        {
            newItem("hat", r.hat);
        }
        if (r.gingerbread > 0)
        {
            newItem("gingerbread", r.gingerbread);
        }
        if (r.snow > 0)
        {
            newItem("snow", r.snow);
        }
        
        if (r.tree > 0)
        {
            newItem("tree", r.tree);
        }
    }

    void newItem(string name, int num)
    {
        GameObject g = Instantiate(itemObject)as GameObject;
        g.transform.parent = itemObject.transform.parent;
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        g.transform.localPosition = itemObject.transform.localPosition;

        g.SetActive(true);
        g.GetComponent<ChrisGiftResourceItem>().setResource(name, num);
    }

    public void OnClose()
    {
        print("OnClose:" + cr.tree);
        GameSetting.GetInstance().playerConfiguration.chrisResource += cr;
        GameSetting.GetInstance().save();
        Destroy(gameObject);
    }
}
