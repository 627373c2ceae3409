/*
 * Shows a modal dialog that asks whether to allow notifications. Show activates the object. Either
 * button passes the choice to AndroidUtil.SetNotificationEnable, stores it as "isNotification" 1
 * or 0, and marks the dialog hidden, after which Update deactivates the object.
 */
using UnityEngine;
using Lantevan.BannerAd;

public class FTNotificationEnable : MonoBehaviour
{
	
	public Texture2D background;
	public Texture2D content;
	public Texture2D accept;
	public Texture2D acceptPress;
	public Texture2D no;
	public Texture2D noPress;
	public Texture2D title;
	
	private GUIButton noBtn;
	private GUIButton acceptBtn;
	
	public float scale = 1f;
	
	private bool _needHide = true;
	// Use this for initialization
	void Awake()
	{
		noBtn = new GUIButton();
		acceptBtn = new GUIButton();
		// The object stays inactive until Show is called.
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		_needHide = false;
		gameObject.SetActive(true);
	}
	
	public bool isHide
	{
		get { return _needHide; }
	}
	
	public void Hide()
	{
		_needHide = true;
	}
	
	void OnGUI()
	{
		var x = transform.position.x;
		var y = transform.position.y;
				
		var backMatrix = GUI.matrix;
		
        // Centres the scaled background: with Screen.width 800, background.width 400, scale 1 and
        // rateX 1, the x offset is 200.
        GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width - background.width * scale * Lantevan.Base.ScreenUtil.rateX) / 2f, (Screen.height - background.height * scale * Lantevan.Base.ScreenUtil.rateY) / 2f, 0), Quaternion.identity, new Vector3(Lantevan.Base.ScreenUtil.rateX * scale, Lantevan.Base.ScreenUtil.rateY * scale, 1));
		
		//draw background
		GUISupport.DrawTexture(background, x, y, 1);
		//title
		GUISupport.DrawTexture(title, x + 174, y + 20, 1);
		//content
		GUISupport.DrawTexture(content, x + 20, y + 100, 1);

		//no
		if (noBtn.OnGUI(no, noPress, x + 15, y + 350))
		{
            AndroidUtil.SetNotificationEnable(false);
            PlayerPrefs.SetInt("isNotification", 0);
			Hide();
			// GUI.matrix is restored before each early return, so later GUI code is not drawn with
			// this dialog's scaling.
			GUI.matrix = backMatrix;
			return;
		}
		//accept
		else if (acceptBtn.OnGUI(accept, acceptPress, x + 300, y + 345))
		{
            AndroidUtil.SetNotificationEnable(true);
            PlayerPrefs.SetInt("isNotification", 1);
			Hide();
			GUI.matrix = backMatrix;
			return;
		}

		GUI.matrix = backMatrix;
	}
	
	void Update()
	{
		if (_needHide)
		{
			gameObject.SetActive(false);
		}
	}	
}
