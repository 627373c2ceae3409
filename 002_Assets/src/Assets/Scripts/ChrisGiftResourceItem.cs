/*
 * Tile that shows a resource sprite by name and its count as "*" plus the number, for example
 * "*3".
 */
using UnityEngine;

public class ChrisGiftResourceItem : MonoBehaviour
{

    public UILabel num;
    public UISprite sprite;
    void Start()
    {
       
    }

    void Update()
    {
      
    }

    public void setResource(string name,int num)
    {
        sprite.spriteName = name;
        this.num.text = "*" + num.ToString();
    }
}
