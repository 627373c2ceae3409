/*
 * Animates one slot reel. startSlot sets a spin duration, and Update moves the grid upward at a
 * speed read from speedCurve over that time, then spends backDuration easing it onto the nearest
 * whole cell. Every frame the position is wrapped into a band of childCount - 3 cells above the
 * start height, so the repeated items keep the strip looking endless.
 */
using UnityEngine;

public class SlotGrid : MonoBehaviour 
{
    private const float backDuration = 0.5f;

    public float leftTweenTime;
    public AnimationCurve speedCurve;

    private UIGrid grid;
    private float originalY;
    
    private float currentTime;
    private float currentBackTime;

	// Use this for initialization
	void Start () {
        grid = GetComponent<UIGrid>();
        originalY = transform.position.y;
        
        currentBackTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (leftTweenTime > currentTime) {
            // The curve is sampled on normalized time from 0 to 1, and its value is used as units
            // per second.
            float ratio = speedCurve.Evaluate(currentTime / leftTweenTime);
            transform.position = new Vector3(transform.position.x, transform.position.y + ratio * Time.deltaTime,
                transform.position.z);
            currentTime += Time.deltaTime;
        } else if (currentBackTime > 0) {
            float nY = transform.position.y;
            // Rounds to the nearest cell: an offset of 2.6 cells gives (int)3.1 = 3.
            int k = (int)((nY - originalY) / grid.cellHeight + 0.5f);
            nY = originalY + k * grid.cellHeight;

            Vector3 newPos = new Vector3(transform.position.x, nY, transform.position.z);
            // The Lerp weight rises from 0 toward 1 as currentBackTime counts down from 0.5.
            transform.position = Vector3.Lerp(transform.position, newPos, 1.0f - currentBackTime / backDuration);
            currentBackTime -= Time.deltaTime;
        }

        print ( "num:" + (int) ((transform.position.y - originalY) / grid.cellHeight + 0.5f));
		// For example, with a cellHeight of 100 and 8 children, a rise of 520 is pulled back to
		// 20.
		if (transform.position.y > originalY + grid.cellHeight * (transform.childCount - 3)) {
            print ( "Here:" + transform.position.y + " " + grid.cellHeight + " " + transform.childCount + " " + originalY );
            transform.position = new Vector3(
                transform.position.x,
                transform.position.y - grid.cellHeight * (transform.childCount - 3),
                transform.position.z);
        }
        if (transform.position.y < originalY) {
            transform.position = new Vector3(transform.position.x,
                transform.position.y + grid.cellHeight * (transform.childCount - 3), transform.position.z);
        }
	}

    public void startSlot(float time) {
        leftTweenTime = time;
        currentTime = 0;
        currentBackTime = backDuration;
    }
}
