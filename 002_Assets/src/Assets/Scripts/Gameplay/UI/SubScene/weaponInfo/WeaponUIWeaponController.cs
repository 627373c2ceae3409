using UnityEngine;
using System.Collections;

public class WeaponUIWeaponController : MonoBehaviour
{
	public AudioClip fireSnd;
	
	public float delayMuzzle = 0;
	public Renderer muzzleFlash;
	

	public GameObject shellPrefab;
	// Ejection position forr the shells
	public Transform shellEjectPosition;
	// Delay in seconds before spawning the shells. Default is zero.
	public float shellEjectDelay;
	public Vector3 shellEjectDirection = new Vector3(0,0,0);
	public Vector3 shellScale = new Vector3(1,1,1);
	// This is a scaling factor for the shell eject force.
	// Set it higher for more force applied to the ejected shells.
	public float shellForce = 0.2f;
	public float shellUp = 0.75f;
	public float shellSide = 1.0f;
	public float shellForward = 0.1f;
	public float shellRotateUp = 0.25f;
	public float shellRotateSide = 0.25f;
	public float shellDuration = 5.0f;
	// Multiplier for the decay of the muzzle flash.  Bigger the multiplier, the faster the 
	// flash fades out.  Set to very high for a very short duration, or 1 for a long duration
	public float muzzleFlashReduction = 6.5f;
	public Color muzzleFlashColor = new Color(1.0f,1.0f,1.0f,0.0f);
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnEnable(){
		if(muzzleFlash!=null){
			muzzleFlash.enabled = false;
			// The flash starts hidden, and its tint colour becomes the base that Update fades.
			muzzleFlashColor = muzzleFlash.renderer.material.GetColor("_TintColor");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(muzzleFlash!=null){
			if(muzzleFlash.enabled){
				if(muzzleFlashColor.a >0){
					
					// Fades by muzzleFlashReduction per second. From 0.6 at 6.5 that is about 0.09
					// s.
					muzzleFlashColor.a-=muzzleFlashReduction*Time.deltaTime;
					muzzleFlash.renderer.material.SetColor("_TintColor", muzzleFlashColor);
				}else{
					muzzleFlash.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// The sound plays at the main camera only when sound is on, and needs Camera.main.
	/// </summary>
	public void DShell () {
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn==true)
			AudioSource.PlayClipAtPoint(fireSnd, Camera.main.transform.position);
		StartCoroutine (SpawnShell());
		StartCoroutine (MuzzFlash());
		
	}
	IEnumerator SpawnShell () {
		if (shellPrefab != null) {
			if (shellEjectDelay > 0.0) {
				yield return new WaitForSeconds(shellEjectDelay);
			}
			GameObject shell;
			shell = Object.Instantiate(shellPrefab, shellEjectPosition.position, shellEjectPosition.transform.rotation) as GameObject;
			shell.transform.parent = transform;
			shell.transform.localScale = shellScale;
			
			// Random factors per axis: side 0.7 to 1.1, up 0.6 to 1.1, forward 0.4 to 0.6.
			shellEjectDirection = new Vector3(shellSide*(0.7f+0.4f*Random.value),shellUp*(0.6f+0.5f*Random.value),shellForward*(0.4f+0.2f*Random.value));

			if(shell.rigidbody){
				// Force is divided by timeScale, so the shell's on-screen speed stays similar when
				// time is scaled.
				shell.rigidbody.AddForce(shellEjectPosition.transform.TransformDirection(shellEjectDirection) * (shellForce / Time.timeScale),ForceMode.Impulse);
			}
			shell.GetComponent<ShellEjection>().enabled = false;
			// The "Shell" name lets WeaponUIRotationAndFire.OnDisable find it. Each shell is
			// destroyed after 0.5 s.
			shell.layer = LayerMask.NameToLayer("Gun");
			shell.collider.enabled = false;
			shell.name = "Shell";
			yield return new WaitForSeconds(0.5f);
			Object.Destroy(shell);
		}
	}


	IEnumerator MuzzFlash () {
		if(muzzleFlash){
			yield return new WaitForSeconds(delayMuzzle);			
			Vector3 r = muzzleFlash.transform.localRotation.eulerAngles;
			// A random roll each shot. Alpha 0.6 restarts the fade in Update.
			r.z = Random.value * 360;
			muzzleFlash.transform.localRotation = Quaternion.Euler(r);
			muzzleFlash.enabled = true;
			muzzleFlashColor.a = 0.6f;
				
		}
	}
}
