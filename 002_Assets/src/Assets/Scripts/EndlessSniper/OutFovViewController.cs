/*
 * Each frame places left and right edge markers for zombies outside the view, using euler angles
 * from EndlessSniperController.zombieEularOutFOV. Both markers hide when there are none.
 */
using UnityEngine;

public class OutFovViewController : MonoBehaviour {

	public GameObject outFovLeft;
	public GameObject outFovRight;

	EndlessSniperUIManager endlessSniperUIManger;
	// Use this for initialization
	void Start () {
		endlessSniperUIManger = 
			this.GetComponent<EndlessSniperUIManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3[] zombieEulers = endlessSniperUIManger.endlessSniperController.zombieEularOutFOV ();
		
		if (zombieEulers == null || zombieEulers.Length <= 0) {
			outFovLeft.SetActive(false);
			outFovRight.SetActive(false);
			return;
		}
		
		// Only the first entry decides the left marker, which shows when its yaw is below 180.
		if(zombieEulers [0].y < 180) {
			
			Vector3 euler = zombieEulers[0];
			Vector3 direction = (Quaternion.Euler(euler) * new Vector3(0,0,1));
			
			// Height is the rise over the sideways run times half the screen width, clamped to
			// half the screen height, e.g. 0.1 * 400 / 0.5 = 80 on an 800-wide screen.
			float height = (direction.y)*(Screen.width/2f) / (direction.x);
			if(height < -Screen.height/2){
				height = -Screen.height/2;
			}
			
			if(height > Screen.height/2){
				height = Screen.height/2;
			}
			
			outFovLeft.transform.localPosition = new Vector3(outFovLeft.transform.localPosition.x,height,outFovLeft.transform.localPosition.z);
			outFovLeft.SetActive(true);
		}else{
			outFovLeft.SetActive(false);
		}	
		
		
		bool showRigth = false;
		// The right marker follows the first entry with yaw of at least 180; the Vector2 cast
		// drops the roll angle.
		for (int i = 0; i < zombieEulers.Length; i++) {
			if(zombieEulers [i].y >= 180) {
				
				Vector2 euler = (Vector2)zombieEulers[i];
				Vector3 direction = (Quaternion.Euler(euler) * new Vector3(0,0,1));
				
				float height = (direction.y)*(-Screen.width/2f) / (direction.x);
				if(height < -Screen.height/2){
					height = -Screen.height/2;
				}
				
				if(height > Screen.height/2){
					height = Screen.height/2;
				}
				
				outFovRight.transform.localPosition = new Vector3(outFovRight.transform.localPosition.x,height,outFovRight.transform.localPosition.z);
				showRigth = true;
				outFovRight.SetActive(true);
				
				
				break;
			}
		}
		
		if(!showRigth){
			outFovRight.SetActive(false);
		}
	}
}
