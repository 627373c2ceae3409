/*
 * Plays a reload animation by showing bg and g, then stepping g's UISprite through frames reload0
 * to reload6 at equal intervals across the given duration, and hiding both at the end. Setting
 * test in the Inspector plays a 2 second reload once.
 */
using UnityEngine;
using System.Collections;
 
public class EndlessSniperReloadViewController : MonoBehaviour
{
    public GameObject g;
    public GameObject bg;

    private float duration;
    public bool test = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(test)
        {
            startReload(2f);
            test = false;
        }
    }
    
    public void startReload(float duration)
    {
        this.duration = duration;
        
        // Stops the current animation, so calling again partway through restarts from frame 0 with
        // the new duration.
        StopAllCoroutines();
        StartCoroutine(reload());
    }
    
    private IEnumerator reload()
    {
        bg.SetActive(true);
        g.SetActive(true);
        g.GetComponent<UISprite>().spriteName = "reload0";
        
        // There are seven waits in total, one after each of the seven frames. For example, a
        // duration of 2 seconds gives about 0.286 seconds per frame.
        float clipTime = duration / 7f;
        
        yield return new WaitForSeconds(clipTime);
        
        for(int i = 0;i < 6;i++)
        {
            g.GetComponent<UISprite>().spriteName = "reload" + (i + 1);
            yield return new WaitForSeconds(clipTime);
        }
        
        g.SetActive(false);
        bg.SetActive(false);
    }
}
