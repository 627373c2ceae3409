/*
 * Disables the UITweeners on itself and active children, freezing their animation.
 */
using UnityEngine;

public class VungleGoldTopController : MonoBehaviour
{
    public void setFlyMode()
    {
        foreach (UITweener t in GetComponentsInChildren<UITweener>())
        {
            t.enabled = false;
        }
    }
}
