using UnityEngine;

public class NumSign : MonoBehaviour {
	public Material material;
	// Use this for initialization
	void Start () {
		// renderer.material makes a per-renderer copy, so each digit can show its own number.
		material = renderer.material;
	}
	
	public int testNum;
	public bool ifa;
	// Update is called once per frame
	void Update () {
		if (ifa) {
			setNum(testNum);
			ifa=false;
		}
	}

	public void setNum(int num){
		// Passes the digit to the shader's _Num property.
		material.SetFloat("_Num",num);
	}
}
