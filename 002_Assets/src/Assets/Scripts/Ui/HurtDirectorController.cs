/*
 * Points a hurt indicator toward the hit direction and pulses its alpha. GotHurt sets the target z
 * rotation, snaps to it if the sprite is invisible, and starts alpha moving at upAlphaSpeed.
 * Update moves alpha until it passes maxAlpha, then uses downAlphaSpeed until alpha drops below 0,
 * where it is clamped and stopped, while the rotation eases toward the target.
 */
using UnityEngine;

public class HurtDirectorController : MonoBehaviour {

    public float maxAlpha;
    public Quaternion targetAngel;
    public float angelSpeed;

    public UISprite sprite;

    private float _alpha;
    /// <summary>
    /// Every assignment is pushed to the sprite right away, so _alpha and sprite.alpha stay equal.
    /// </summary>
    private float alpha
    {
        get { return _alpha; }
        set
        {
            _alpha = value;
            sprite.alpha = _alpha;
        }
    }

    public float upAlphaSpeed;
    public float downAlphaSpeed;

    public float alphaSpeed;

    public bool debug;
    public float debugAngel;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (alphaSpeed != 0)
        {
            alpha += alphaSpeed * Time.deltaTime;
            if (alpha > maxAlpha)
            {
                alphaSpeed = downAlphaSpeed;
            }
            if (alpha < 0) {
                alphaSpeed = 0;
                alpha = 0;
            }
        }
        // Slerp runs only while the angle to the target is at least 0.001 degrees.
        if (Quaternion.Angle(transform.localRotation, targetAngel) >= 0.001F) {
            // With angelSpeed 10 at 60 fps, each frame covers about a sixth of the remaining
            // angle.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, targetAngel, Time.smoothDeltaTime * angelSpeed);
        }
        if (debug) {
            GotHurt(debugAngel);
            debug = false;
        }
	}

    public void GotHurt(float angle) {
        Debug.Log("GotHurt:" + angle);
        targetAngel = Quaternion.Euler(0, 0, angle);

        // An invisible indicator jumps straight to the new direction instead of visibly swinging
        // there.
        if (alpha <= 0)
        {
            transform.localRotation = targetAngel;
        }

        alphaSpeed = upAlphaSpeed;
    }
}
