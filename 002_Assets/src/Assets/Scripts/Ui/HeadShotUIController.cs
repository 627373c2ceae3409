/*
 * Plays the headshot banner. ShowHeadShot shows headshot and word, removes any leftover tweens,
 * and fades and scales both up to 1. When word's scale finishes it calls OnComplete, which starts
 * resetDelay: 1 s of hold, a 1 s fade-out, then reset hides the banner and shrinks it back to 0.2.
 * A positive goldNum also clones the gold template as a child and starts a 0.7 s "+N"
 * FlyingGoldController on it.
 */
using UnityEngine;
using System.Collections;

public class HeadShotUIController : MonoBehaviour {

    public GameObject headshot;
    public GameObject word;
    public GameObject gold;
    public bool debug;
    public bool resetDebug = false;
    public float fireRate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (debug)
        {
            ShowHeadShot(20);
            debug = false;
        }
        if (resetDebug) {
            reset();
            resetDebug = false;
        }
	}

    public void ShowHeadShot(int goldNum)
    {

        Debug.Log("ShowHeadShot");
        headshot.SetActive(true);
        word.SetActive(true);
        try
        {
            // Old tween components are removed first so that a repeated headshot restarts the
            // animation instead of stacking a second tween on the first.
            DestroyImmediate(headshot.GetComponent<iTween>());
            DestroyImmediate(word.GetComponent<iTween>());
            DestroyImmediate(headshot.GetComponent<TweenAlpha>());
            DestroyImmediate(word.GetComponent<TweenAlpha>());
        }
        catch (System.Exception err)
        {
            Debug.LogError(err);
        }
        TweenAlpha.Begin(headshot, 0.3F, 1);
        TweenAlpha.Begin(word, 0.3F, 1);
        iTween.ScaleTo(headshot, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2F,"easetype",iTween.EaseType.easeOutBack));
        // Only word's tween reports completion, 0.05 s after headshot's starts, and
        // oncompletetarget sends OnComplete to this object.
        iTween.ScaleTo(word, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2F, "easetype", iTween.EaseType.easeOutBack, "delay", 0.05F, "oncomplete", "OnComplete", 
            "oncompletetarget",this.gameObject));
        if (goldNum > 0)
        {
            GameObject goldSprite = Instantiate(gold) as GameObject;
            goldSprite.gameObject.SetActive(true);
            goldSprite.transform.parent = transform;
            goldSprite.transform.localPosition = new Vector3(107, -24.0F,0);
            goldSprite.transform.localScale = new Vector3(1,1,1);
            goldSprite.GetComponent<FlyingGoldController>().startAnim(goldNum, 0.7f);
        }
    }

    public void reset()
    {
        headshot.SetActive(false);
        word.SetActive(false);

        // 0.2 is the scale that the next ShowHeadShot grows from.
        headshot.transform.localScale = new Vector3(0.2F, 0.2F, 0.2F);
        word.transform.localScale = new Vector3(0.2F, 0.2F, 0.2F);
    }

    public void OnComplete()
    {
        DestroyImmediate(headshot.GetComponent<TweenAlpha>());
        DestroyImmediate(word.GetComponent<TweenAlpha>());
        // This cancels a pending resetDelay from an earlier headshot, so a repeat hit gets the
        // full hold time again.
        StopAllCoroutines();
        StartCoroutine("resetDelay", 1.0F);
    }

    private IEnumerator resetDelay()
    {
        yield return new WaitForSeconds(1.0F);
        TweenAlpha.Begin(headshot, 1.0F, 0);
        TweenAlpha.Begin(word, 1.0F, 0);
        yield return new WaitForSeconds(1.0F);
        reset();
    }
}
