using UnityEngine;

public class EuiqpItemNumController : MonoBehaviour {

    public UILabel label;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A negative num hides the badge. Zero or more shows it with the number.
    /// </summary>
    public void setNum(int num) {
        if (num <0)
        {
            gameObject.SetActive(false);
        }
        else {
            gameObject.SetActive(true);
            label.text = num + "";
        }
    }
}
