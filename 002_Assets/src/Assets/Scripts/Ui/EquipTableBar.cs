using UnityEngine;

public class EquipTableBar : MonoBehaviour {

	public float topRange;
	public float range;
    public UIRoot root;

    public UIDraggablePanel panel;

	// Use this for initialization
	void Start () {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        // The drag listener passes OnDrag a float rate; root is looked up again here, replacing
        // any value set in the inspector.
        panel.dragListener += OnDrag;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 localPosition = root.GetFixedPosition(gameObject.transform.position);
	}

    public void OnDrag(float rate)
    {
    }
}
