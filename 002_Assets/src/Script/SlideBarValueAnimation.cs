/*
 * Animates the attached UISlider from startValue to endValue over duration seconds once
 * startAnimation is set, then clears the flag and start time so it can be set again.
 */
using UnityEngine;

public class SlideBarValueAnimation : MonoBehaviour {
	
	public float duration = 0.5f;
	public bool startAnimation = false;
	public float startValue = 0;
	public float endValue = 0;
	
	private float startAnimationTime = 0;
	
	private UISlider slider;

	// Use this for initialization
	void Start () {
	
		this.slider = this.GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if( this.startAnimation && this.startAnimationTime <= 0 )
		{
			this.startAnimationTime = Time.time;
		}
		
		// The extra 0.1 s holds the end value (Lerp clamps at 1) briefly before stopping.
		if( this.startAnimation && this.startAnimationTime + duration + 0.1f > Time.time && duration > 0 )
		{
			float r = Mathf.Lerp( this.startValue , this.endValue , ( Time.time - startAnimationTime ) / duration );

			// Only the fractional part is shown, so values past 1 wrap: r = 2.3 shows 0.3.
			if( r != 1 )
			{
				this.slider.sliderValue = r - (int)( r );
			}
			else
			{
				this.slider.sliderValue = 0;
			}
		}
		else if( this.startAnimation )
		{
			this.startAnimation = false;
			this.startAnimationTime = 0;
		}
	}
}
