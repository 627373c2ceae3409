/*
 * Pulses a set of overlay sprites while zombies move slower than normal speed. From Static it
 * starts rising once zombieMotionSpeed drops below 1, climbs to maxAlpha and then falls. While the
 * slowdown lasts it bounces back up at minAlpha; otherwise it fades to zero and returns to Static.
 */
using UnityEngine;

public class TimeFreezeFXController : MonoBehaviour {
	public UISprite[] sprites;
	
	public IZombieEnvironment iZombieEnvironment;
	
	private State state;
	
	public float maxAlpha = 2.0f;
	
	public float minAlpha = 0.5f;
	
	public float speed = 5;

	// Use this for initialization
	void Start () {
		// The speed source comes from whichever UI manager sits on this object, trying
		// SnipUIManager first and then EndlessSniperUIManager.
		if (GetComponent<SnipUIManager>() != null) {
			iZombieEnvironment = GetComponent<SnipUIManager>().playerPropsManager;
		} else {
			iZombieEnvironment = GetComponent<EndlessSniperUIManager>().endlessSniperController;
		}
		
		alpha = 0;
		
		state = State.Static;
	}
	
	// Update is called once per frame
	void Update () {
		if (state == State.Static) {
			if (iZombieEnvironment.zombieMotionSpeed < 1) {
				state = State.Increase;
			}
		}
		
		if (state == State.Increase) {
			alpha += speed * Time.deltaTime;
			
			if (alpha > maxAlpha) {
				alpha = maxAlpha;
				state = State.Decrease;
			}
		}
		
		if (state == State.Decrease) {
			alpha -= speed * Time.deltaTime;
			
			// The slowdown is checked again at the bottom of each fall, so the pulse stops only
			// after the speed is back to 1 or more.
			if (alpha < minAlpha && iZombieEnvironment.zombieMotionSpeed < 1) {
				alpha = minAlpha;
				state = State.Increase;
			} else if (alpha < 0) {
				alpha = 0;
				state = State.Static;
			}
		}
	}
	
	/// <summary>
	/// Reads the first sprite's alpha as the group value and writes every sprite. A value of zero
	/// or less also disables each sprite.
	/// </summary>
	private float alpha {
		get {
			if (sprites != null && sprites.Length > 0) {
				return sprites[0].alpha;
			}
			return 0;
		}
		
		set {
			if (sprites != null && sprites.Length > 0) {
				foreach (UIWidget sprite in sprites) {
					sprite.alpha = value;
					if (value <= 0) {
						sprite.enabled = false;
					} else {
						sprite.enabled = true;
					}
				}
			}
		}
	}
	
	private enum State {
		Static,
		Increase,
		Decrease
	}
}
