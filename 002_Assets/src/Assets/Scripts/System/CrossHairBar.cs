using UnityEngine;

public class CrossHairBar : MonoBehaviour
{
		public Vector3 originalPosition;
		public float rate = 1;
		public float originalRate = 1;
		// Use this for initialization
		void Start ()
		{
				// The rest position is captured once, and all spread scales from it.
				originalPosition = transform.localPosition;
		}
	
		// Update is called once per frame
		void Update ()
		{
				// A rate of 1 keeps the bar at rest, and 2 doubles its offset from the parent.
				transform.localPosition = originalPosition * rate * originalRate;
		}
}
