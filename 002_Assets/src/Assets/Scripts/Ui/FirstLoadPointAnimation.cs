/*
 * Loops a loading-dots animation for as long as the object lives. The coroutine reveals the
 * loadingPoint sprites one at a time, waits, hides them all, and waits again. Each step lasts
 * pointAnimationDuration divided by the number of dots; with 2 s and 4 dots that is 0.5 s per step
 * and a 3 s cycle.
 */
using UnityEngine;
using System.Collections;

public class FirstLoadPointAnimation : MonoBehaviour {

    public UISprite[] loadingPoint;
    public float pointAnimationDuration = 2;

	// Use this for initialization
	void Start () {
        StartCoroutine(pointAnimation());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private IEnumerator pointAnimation()
    {
        // Computed once, so changing pointAnimationDuration later does not affect the running
        // coroutine.
        float deltaTime = pointAnimationDuration / loadingPoint.Length;

        while (true)
        {
            for (int i = 0; i < loadingPoint.Length; i++)
            {
                yield return new WaitForSeconds(deltaTime);
                loadingPoint[i].gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(deltaTime);
            for (int i = loadingPoint.Length - 1; i >= 0; i--)
            {
                loadingPoint[i].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(deltaTime);
        }
    }
}
