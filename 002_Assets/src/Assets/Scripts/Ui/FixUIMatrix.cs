/*
 * Places and/or sizes this transform horizontally as a linear mix of the root's fixed width and
 * the anchor's width and x position. The type field, read every frame including in edit mode,
 * chooses which. Positions are worked out in the root's fixed coordinates and converted back with
 * GetOriginalPosition.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixUIMatrix : MonoBehaviour {

    public enum TYPE
    {
        PositionX,
        Width,
        Both
    }
    public TYPE type;
    public float XWidthRate;
    public float XAnchorWidthRate;
    public float XAnchorPositionRate;
    public float XDelta;

    public float WWidthRate;
    public float WAnchorWidthRate;
    public float WAnchorPositionRate;
    public float WPositionX;
    public float WDelta;

    public Transform anchor;

    public UIRoot root;

	// Use this for initialization
	void Start () {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
        if (type == TYPE.PositionX)
        {
            calculatePositionX();
        }
        if (type == TYPE.Width)
        {
            calculateWidth();
        }
        if (type == TYPE.Both)
        {
            calculateWidth();
            // Width runs first, so it reads this object's x from before calculatePositionX moves
            // it in the same frame.
            calculatePositionX();
        }
	}

    /// <summary>
    /// For example, XWidthRate 0.5 with a fixed width of 960 and XDelta -20 gives x = 460 when the
    /// anchor rates are 0.
    /// </summary>
    private void calculatePositionX() {
        float fixedWidth = 0;
        float anchorWidth = 0;
        float anchorPositionX = 0;

        // Any term whose source is missing counts as 0.
        if (root != null)
        {
            fixedWidth = root.GetFixedWidth();
        }
        if (anchor != null && root != null)
        {
            // The anchor's width is read from its x scale, not from any widget size.
            anchorWidth = anchor.localScale.x;
            anchorPositionX = root.GetFixedPosition(anchor.position).x;
        }

        float offset = XWidthRate * fixedWidth + XAnchorWidthRate * anchorWidth + XAnchorPositionRate * anchorPositionX + XDelta;

        Vector3 srcPosition = root.GetFixedPosition(transform.position);
        srcPosition.x = offset;

        // Only x is replaced; y and z come back through the fixed/original round trip.
        transform.position = root.GetOriginalPosition(srcPosition);
    }

    private void calculateWidth()
    {
        float fixedWidth = 0;
        float anchorWidth = 0;
        float anchorPositionX = 0;
        float localPositionX = 0;

        if (root != null)
        {
            fixedWidth = root.GetFixedWidth();
            localPositionX = root.GetFixedPosition(transform.position).x;
        }
        if (anchor != null && root != null)
        {
            anchorWidth = anchor.localScale.x;
            anchorPositionX = root.GetFixedPosition(anchor.position).x;
        }

        // WPositionX lets the width shrink as the object moves right. For example, WWidthRate 1
        // and WPositionX -1 with a fixed width of 960 and x 200 give 760.
        float newWidth = WWidthRate * fixedWidth + WAnchorWidthRate * anchorWidth + WAnchorPositionRate * anchorPositionX + WPositionX * localPositionX + WDelta;

        Vector3 scale = transform.localScale;
        scale.x = newWidth;

        transform.localScale = scale;
    }
}
