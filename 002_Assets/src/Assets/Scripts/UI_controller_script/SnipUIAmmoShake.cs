/*
 * Pulses the widget's tint red when the manager's showLuckAmmo is set: rate drops from 1 at 2 per
 * second to below 0.1, climbs back, and rests at 1 until the next trigger.
 */
using UnityEngine;

public class SnipUIAmmoShake : MonoBehaviour {

	public UIWidget widget;
	public SnipUIManager snipUIManager;

	private float speed;
	private float rate;

	// Use this for initialization
	void Start () {
		this.speed = 0;
		this.rate = 1;
	}
	
	// Update is called once per frame
	void Update () {
		
		if( this.rate >= 1 && this.snipUIManager.showLuckAmmo && this.speed == 0 )
		{
			this.speed = -2;
		}
		else if( rate < 0.1f )
		{
			speed = 2;
		}
		else if( this.rate >= 1 )
		{
			rate = 1;
			speed = 0;
		}
		
		rate += this.speed * Time.deltaTime;
		
		widget.color = new Color( 1 , rate , rate , widget.color.a );
	}
}
