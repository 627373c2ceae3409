using UnityEngine;

public class FirstPurchaseBonusController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Closing only destroys this view's GameObject.
    /// </summary>
    public void OnClose() {
        Destroy(gameObject);
    }
}
