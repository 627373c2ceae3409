using UnityEngine;

// The background of a SnipUISwitcher, which sets rate (0: switched UP, 1: DOWN) every frame:
// the UP background shows at 1-rate and the DOWN background at rate.
[ExecuteInEditMode]
public class UISwitcherBg : MonoBehaviour
{
	public float rate;
	public UIWidget upBg;
	public UIWidget downBg;

	void LateUpdate()
	{
		if(upBg != null)
			upBg.alpha = 1-rate;
		if(downBg != null)
			downBg.alpha = rate;
	}
}
