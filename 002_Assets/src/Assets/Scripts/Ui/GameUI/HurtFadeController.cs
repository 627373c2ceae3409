/*
 * Fades a set of hurt-overlay sprites in and out. startHurt makes Update raise their shared alpha
 * toward a cap that grows as hp falls, and Update then lets it decay. If the alpha decays below
 * zero while hp is between 1 and 30, a slower rise to 0.8 begins again, so low health keeps
 * pulsing the overlay. Start picks the hp source from whichever UI manager component is present.
 */
using UnityEngine;

public class HurtFadeController : MonoBehaviour {
	public UISprite[] hurtFadeSprites;
	public bool isHurting;

	public bool isIncreasing;
	public IPlayerState iPlayerState;

	public float increaseSpeed=5;
	public float decreaseSpeed=3;
	
	public float maxAlpha=1.5f;

	/// <summary>
	/// The getter reads only the first sprite. The setter writes every sprite and disables any
	/// sprite whose alpha is zero or below.
	/// </summary>
	float alpha {
		get {
			if (hurtFadeSprites != null && hurtFadeSprites.Length>0) {
				return hurtFadeSprites[0].alpha;
			}
			return 0;
		}
		set {
			if (hurtFadeSprites != null) {
				foreach (UIWidget w in hurtFadeSprites) {
					w.alpha = value;
					if (value <= 0) {
						w.enabled = false;
					} else {
						w.enabled = true;
					}
				}
			}
			
		}
	}
	// Use this for initialization

	void Start () {
		if (GetComponent<SnipUIManager>() != null) {
			iPlayerState = GetComponent<SnipUIManager>().playerPropsManager;
		}else{
			iPlayerState = GetComponent<EndlessSniperUIManager>().endlessSniperController;
		}
		isIncreasing = false;	
		alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (alpha>0 && !isIncreasing) {
			alpha-=Time.deltaTime*decreaseSpeed;
			// Above 30 hp the fade simply stops at zero.
			if (alpha<0 && iPlayerState.getHp()>30 ) {
				alpha = 0;
			}else if(alpha<0 && iPlayerState.getHp()<=30 && iPlayerState.getHp()>0){
				alpha = 0;
				increaseSpeed = 3;
				isIncreasing = true;
				maxAlpha = 0.8f;
			}
		}
		if (isIncreasing) {
			alpha+=Time.deltaTime*increaseSpeed;
			if (alpha>maxAlpha) {
				isIncreasing = false;
				alpha = maxAlpha;
			}
		}
	}
	
	public void startHurt(int hp){
		isIncreasing = true;
		increaseSpeed = 5;
		// For example, hp 60 gives 40/100*1.5+1 = 1.6, hp 100 gives 1.0 and hp 0 gives 2.5.
		maxAlpha = (100-hp)/100.0f*1.5f+1;
	}
}
