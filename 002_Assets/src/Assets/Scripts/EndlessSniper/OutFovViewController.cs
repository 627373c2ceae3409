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
		Vector3[] vs = endlessSniperUIManger.endlessSniperController.zombieEularOutFOV ();
		
		if (vs == null || vs.Length <= 0) {
			outFovLeft.SetActive(false);
			outFovRight.SetActive(false);
			return;
		}
		
		if(vs [0].y < 180) {
			
			Vector3 vv = (Vector3)vs[0];
			Vector3 qq = (Quaternion.Euler(vv) * new Vector3(0,0,1));
			
			float height = (qq.y)*(Screen.width/2f) / (qq.x);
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
		for (int i = 0; i < vs.Length; i++) {
			if(vs [i].y >= 180) {
				
				Vector2 vv = (Vector2)vs[i];
				Vector3 qq = (Quaternion.Euler(vv) * new Vector3(0,0,1));
				
				float height = (qq.y)*(-Screen.width/2f) / (qq.x);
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
