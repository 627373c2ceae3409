/*
 * Fades one blood-splash sprite. Update lowers alpha by speed per second and disables the sprite
 * at zero, and the debug flag fires ShowBlood once. ShowBlood restarts only a fully faded splash,
 * giving it a random scale, rotation and position within the root's fixed width and manualHeight
 * around the centre.
 */
using UnityEngine;

public class SplashBlood : MonoBehaviour {
	private UISprite sprite;
	
	public float speed;
	public bool debug;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if (sprite.alpha > 0) {
			sprite.alpha -= Time.deltaTime * speed;
			sprite.enabled = true;
		} else {
			sprite.enabled = false;
		}
		
		if (debug) {
			ShowBlood();
			debug = false;
		}
	}
	
	public void ShowBlood() {
		if (sprite.alpha <= 0) {
			sprite.alpha = 1.167f;
			float scale = UnityEngine.Random.Range(101f, 220f);
			transform.localScale = new Vector3(scale, scale, 1);
			transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
			float width = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().GetFixedWidth();
			float height = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().manualHeight;
			transform.localPosition = new Vector3(UnityEngine.Random.Range(-width/2.0f, width/2.0f), UnityEngine.Random.Range(-height/2.0f, height/2.0f), 0);
		}
	}
	
	/// <summary>
	/// The controller uses this to skip splashes that are still fading.
	/// </summary>
	public bool isShowing() {
		if (sprite.alpha > 0) {
			return true;
		}
		return false;
	}
}
