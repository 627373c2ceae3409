/*
 * Shows a floating gold change. Each start method writes "+N" or "-N", moves the object up 60
 * local units over time, fades the sprite and label during the last third, and destroys the object
 * 0.1 s after the move ends. Setting debug plays "+20" once over 1 s.
 */
using UnityEngine;
using System.Collections;

public class FlyingGoldController : MonoBehaviour {

    public UILabel label;
    public UISprite sprite;
    public bool debug = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (debug) {
            startAnim(20, 1);
            debug = false;
        }
	}

    public void startAnim(int gold, float time) {
        label.text = "+" + gold;
        iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.localPosition + new Vector3(0, 60, 0), "time", time, "islocal", true));
        // With time 0.7, the fade starts at about 0.467 s and lasts about 0.233 s.
        StartCoroutine(dismissDelay(time / 3 * 2, time / 3));
        // The extra 0.1 s lets the move and fade finish before the object is destroyed.
        Destroy(gameObject, time + 0.1f);
    }

    public void startNegativeAnim(int gold, float time)
    {
        label.text = "-" + gold;
        iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.localPosition + new Vector3(0, 60, 0), "time", time, "islocal", true));
        StartCoroutine(dismissDelay(time / 3 * 2, time / 3));
        Destroy(gameObject, time + 0.1f);
    }

    private IEnumerator dismissDelay(float time,float duration) {
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(sprite.gameObject, duration, 0);
        TweenAlpha.Begin(label.gameObject, duration, 0);
    }
}
