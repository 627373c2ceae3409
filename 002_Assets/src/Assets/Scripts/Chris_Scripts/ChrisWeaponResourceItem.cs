using UnityEngine;

public class ChrisWeaponResourceItem : MonoBehaviour
{
    public UILabel num;
    public UISprite sprite;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sets the icon by sprite name and the required count of that resource.
    /// </summary>
    public void setResource(string name, int num)
    {
        sprite.spriteName = name;
        // The int parameter hides the label field, so the field needs this.
        this.num.text = num.ToString();
    }
}
