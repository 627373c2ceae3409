using UnityEngine;

// A weapon's level as a row of stars: one star per level up to maxLevel, the first `level` of them lit.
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

    // after an upgrade: the same stars, the newly lit one popping in
    public void upgrade(int maxLevel, int level)
    {
        setStar(maxLevel, level);
        if (level > 0 && level <= stars.Length)
        {
            GameObject star = stars[level - 1].gameObject;
            TweenScale tween = star.GetComponent<TweenScale>();
            Vector3 scale = (tween != null) ? tween.to : star.transform.localScale;
            tween = UITweener.Begin<TweenScale>(star, 0.3f);
            tween.from = scale * 2;
            tween.to = scale;
        }
    }
}
