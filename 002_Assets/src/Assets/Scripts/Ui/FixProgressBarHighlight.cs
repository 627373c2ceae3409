/*
 * Every frame, including in edit mode, keeps this object's x just past the right end of archor:
 * archor's local x plus its x scale plus delta. With x 10, scale 100 and delta -4 the result is
 * 106; y and z are unchanged.
 */
using UnityEngine;



[ExecuteInEditMode]
public class FixProgressBarHighlight : MonoBehaviour {

    public Transform archor;
    public float delta;
    
	void Start () {	
	}

    // Update is called once per frame
    void Update()
    {
        if (archor != null)
        {
            float x = archor.localPosition.x + archor.localScale.x;
            Vector3 position = transform.localPosition;
            position.x = x + delta;
            transform.localPosition = position;
        }
    }
}
