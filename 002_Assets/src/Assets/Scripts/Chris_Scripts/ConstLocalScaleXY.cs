/*
 * Runs in edit mode as well as play mode, keeping the object's X and Y local scale equal by
 * copying the axis named by `type` onto the other each frame; Z is left as it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstLocalScaleXY : MonoBehaviour
{
    public enum TYPE
    {
        X,
        Y
    }

    public TYPE type;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (type == TYPE.X)
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.z);
        if (type == TYPE.Y)
            transform.localScale = new Vector3(transform.localScale.y, transform.localScale.y, transform.localScale.z);
	}
}
