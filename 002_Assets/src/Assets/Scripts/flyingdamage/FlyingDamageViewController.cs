using UnityEngine;

public class FlyingDamageViewController : MonoBehaviour {

	public UILabel label;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Shows the number, then destroys this object after one second.
	/// </summary>
	public void setDamage(int damage){
		label.text = damage.ToString ();
		Destroy (this.gameObject, 1);
	}
	
}
