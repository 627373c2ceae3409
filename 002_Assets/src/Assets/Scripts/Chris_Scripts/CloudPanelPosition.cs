using UnityEngine;

public class CloudPanelPosition : MonoBehaviour {

		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
				// World position is always half the parent's, so it follows at half the distance.
				transform.position = transform.parent.position/2;
		}
}
