/*
 * Drives a looping loading indicator by switching the objects in gs on and off from the time
 * elapsed since Start.
 */
using UnityEngine;

public class GamePanelUILoading : MonoBehaviour {

    public GameObject[] gs;
    public float process;
    public float lastCheckRate;
    public float rate;
    private float startTime;

	// Use this for initialization
	void Start () {
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        float time = Time.time - startTime;

        // A frame lasts 0.1 s and a cycle lasts 14 frames. In the first 7 frames the first `frame`
        // objects are on; in the next 7 they are off and the rest are on. For example, 0.95 s
        // gives frame 9, so count is 1 and frame is 2: gs[0] and gs[1] are off and the others are
        // on.
        int frame = (int)(time / 0.1F);

        frame = frame % 14;
        int count = frame / 7;
        frame = frame % 7;

        for (int i = 0; i < gs.Length; i++) {
            if (count == 0)
            {
                if (i < frame)
                {
                    gs[i].SetActive(true);
                }
                else
                {
                    gs[i].SetActive(false);
                }
            }
            else {
                if (i < frame)
                {
                    gs[i].SetActive(false);
                }
                else
                {
                    gs[i].SetActive(true);
                }
            }
        }
	}
}
