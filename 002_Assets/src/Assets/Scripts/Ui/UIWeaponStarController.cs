/*
 * Shows maxLevel stars and lights the first level of them: maxLevel 5 and level 3 show five stars,
 * three of them on; upgrade just redraws.
 */
using UnityEngine;

public class UIWeaponStarController : MonoBehaviour {

    public UISprite[] stars;
    public string onSpriteName = "star_on";
    public string offSpriteName = "star_off";

    public void setStar(int maxLevel, int level)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < maxLevel);
            stars[i].spriteName = i < level ? onSpriteName : offSpriteName;
        }
    }

    public void upgrade(int maxLevel, int level)
    {
        setStar(maxLevel, level);
    }
}
