/*
 * Drives a 3D weapon preview. Setting weapon resets the root rotation, shows only the child object
 * whose name matches the weapon, and sends that object the fire rate through SendMessage.
 * startFire replays the Fire clip on the first active Animation under this transform. startR1
 * fires three shots; startR2 first tilts the active object, fires three shots, then turns it back.
 * startWeaponAnimation loops both. ShowUpgrade blinks the active object and spawns a spark at its
 * first child.
 */
using UnityEngine;
using System.Collections;

public class WeaponUI3DController : MonoBehaviour
{						

	public bool _startFire = false;
	
	public bool _startR1 = false;
	
	public bool _startR2 = false;
	
	UserWeapon _weapon;
	
	public GameObject[] weaponObjs;

	GameObject currentActiveWeaponObj;
	
	/// <summary>
	/// The setter refreshes the model at once, so assigning the same weapon again still re-runs
	/// updateData.
	/// </summary>
	public UserWeapon weapon {
		set{
			_weapon = value;
			updateData ();
		}
		
		get{ return _weapon;
		}
	}
	
	public GameObject sparkObject;
	
	public Camera camera;
	
	public Shader shader;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{							
	
	}
	
	public void startFire(){
					Animation[] animations = transform.GetComponentsInChildren<Animation>();
					Animation currentAnimation = null;
					foreach(Animation animation in animations){
						if(animation.gameObject.activeSelf){
							currentAnimation = animation;
							break;
						}
					}
					
					if(currentAnimation != null){
						// Rewinding to 0 makes each shot restart the clip, even while the previous
						// Fire is still playing.
						currentAnimation["Fire"].normalizedTime = 0f;						
						currentAnimation.Play("Fire");	
					}																
	}
	
	IEnumerator startR1() {
		for(int i =0;i<3;i++){
			startFire();
			
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.3f);
	
	}
	
	IEnumerator startR2() {
		if(currentActiveWeaponObj!=null){
			iTween.RotateTo(currentActiveWeaponObj, new Vector3(16.80562f,320.9536f,345.5923f), 1);
			yield return new WaitForSeconds(1.2f);
			for(int i =0;i<3;i++){
				startFire();
			
				yield return new WaitForSeconds(0.3f);
			}
			yield return new WaitForSeconds(2.3f);
			iTween.RotateTo(currentActiveWeaponObj, new Vector3(22,0,0), 1);
		}	
	}
	
	
	/// <summary>
	/// Each loop lasts 12.6 s: 2 s idle, the R1 burst, R2 starting 3.2 s later, then 7.4 s. R2
	/// needs 5.4 s (1.2 + 0.9 + 2.3 s, plus its 1 s return turn) before the next 2 s idle.
	/// </summary>
	IEnumerator startWeaponAnimation() {
		while (true) {
			yield return new WaitForSeconds (2);
			StartCoroutine (startR1());
			yield return new WaitForSeconds(1.2f);
			yield return new WaitForSeconds (2);
			StartCoroutine (startR2());
			yield return new WaitForSeconds(5.4f);
			yield return new WaitForSeconds (2);			
			
		}
		
	}
	
	public void updateData(){
				
				
		this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(22,0,0));
		
		
		foreach (var weaponObj in weaponObjs) {
			// Matching is by GameObject name. If nothing matches, every object is hidden and
			// currentActiveWeaponObj keeps its previous value.
			if(weaponObj.name == weapon.name){
				weaponObj.SetActive (true);
				currentActiveWeaponObj = weaponObj;
				weaponObj.SendMessage("SetFireSpeed", _weapon.fireRate);
			}else{
				weaponObj.SetActive (false);
			}
		}
		
	}

	public void ShowUpgrade(){
		// Needs updateData to have selected an object that has a WeaponUIBlink component and at
		// least one child.
		currentActiveWeaponObj.GetComponent<WeaponUIBlink>().blink();
		GameObject spark = Object.Instantiate (sparkObject) as GameObject;
		spark.transform.parent = transform;
		spark.transform.position = currentActiveWeaponObj.transform.GetChild(0).transform.position;
		// The spark is turned to face the same way as the preview camera.
		spark.transform.rotation = camera.transform.rotation;				
	}
}
