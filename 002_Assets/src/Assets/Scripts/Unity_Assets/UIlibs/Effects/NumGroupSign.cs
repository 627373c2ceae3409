/*
 * Shows an integer with one, two or three NumSign digits. setNum activates the digit group that
 * matches the digit count and hides the others. Start shows 100, and setting ifa in the inspector
 * applies debugNum.
 */
using UnityEngine;

public class NumGroupSign : MonoBehaviour {
	public NumSign num11;
	public NumSign num21;
	public NumSign num22;
	public NumSign num31;
	public NumSign num32;
	public NumSign num33;
	// Use this for initialization
	void Start () {
		setNum(100);
	}

	public int debugNum;
	public bool ifa;
	
	// Update is called once per frame
	void Update () {
		if (ifa) {
			setNum(debugNum);
			ifa=false;
		}
	}

	public void setNum(int num){
		// For example, 347 sets num31 to 3, num32 to 4 and num33 to 7.
		if (num >=100) {
			num11.gameObject.SetActive(false);
			num21.gameObject.SetActive(false);
			num22.gameObject.SetActive(false);
			num31.gameObject.SetActive(true);
			num32.gameObject.SetActive(true);
			num33.gameObject.SetActive(true);
			num31.setNum(num/100);
			num32.setNum(num/10%10);
			num33.setNum(num%10);
		} else if(num>=10) {
			num11.gameObject.SetActive(false);
			num21.gameObject.SetActive(true);
			num22.gameObject.SetActive(true);
			num31.gameObject.SetActive(false);
			num32.gameObject.SetActive(false);
			num33.gameObject.SetActive(false);
			num21.setNum(num/10);
			num22.setNum(num%10);
 		}else {
			num11.gameObject.SetActive(true);
			num21.gameObject.SetActive(false);
			num22.gameObject.SetActive(false);
			num31.gameObject.SetActive(false);
			num32.gameObject.SetActive(false);
			num33.gameObject.SetActive(false);
			num11.setNum(num);
		}
	}
}
