/*
 * Cross-fades two widgets by rate, also in edit mode: rate 0.25 gives 0.75 up, 0.25 down.
 */
using UnityEngine;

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
