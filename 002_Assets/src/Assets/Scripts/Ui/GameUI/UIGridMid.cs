/*
 * Lays active children out in rows centered on this transform, each row centered on its own
 * length, keeping their z.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGridMid : MonoBehaviour {
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start () {
		Reposition();
	}

	public void Reposition () {
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i) {
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}

		int perLine = (maxPerLine > 0) ? maxPerLine : Mathf.Max(list.Count, 1);
		int lines = (list.Count + perLine - 1) / perLine;
		for (int i = 0; i < list.Count; ++i) {
			int x = i % perLine;
			int y = i / perLine;
			// Example: 5 children, 3 per line, 200-unit cells give a top row at x -200, 0, 200 and
			// y 100, and a bottom row at x -100, 100 and y -100.
			int inLine = (y < lines - 1) ? perLine : list.Count - y * perLine;
			float depth = list[i].localPosition.z;
			list[i].localPosition = new Vector3((x - (inLine - 1) * 0.5f) * cellWidth, ((lines - 1) * 0.5f - y) * cellHeight, depth);
		}
	}
}
