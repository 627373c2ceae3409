using UnityEngine;

// The coin of the map's rewarded-video gold: setFlyMode stops its idle tweens before it flies to the top bar.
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
