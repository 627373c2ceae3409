using UnityEngine;

public class WeaponUIBlink : MonoBehaviour
{

	public Material[] mats;
	
	public float rate=1;
	
	public bool debug;
	// Use this for initialization
	void Start ()
	{
		rate = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// One-shot trigger from the inspector.
		if(debug){
			blink();
			debug = false;
		}
		
		
		// Pushes rate every frame, so animating rate drives the shader.
		if(mats!=null){
			foreach (var mat in mats) {
				mat.SetFloat("_Rate", rate);
			}
		}
		
	}
	
	public void blink(){
		animation.Play();
	}
}
