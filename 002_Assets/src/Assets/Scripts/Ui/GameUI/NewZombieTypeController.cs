/*
 * Introduces new enemy types. setZombies clones originalItem into grid for at most the first three
 * sprite names, sizes each pixel-perfect, then lets grid reposition them. OnContinue asks
 * snipUIManager to hide the panel.
 */
using UnityEngine;

public class NewZombieTypeController : MonoBehaviour {
	public GameObject originalItem;
	public UIGridMid grid;
	public SnipUIManager snipUIManager;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setZombies(string[] zombies){
		int count = zombies.Length;
		// Five names still show only three.
		if (count > 3) {
			count = 3;
		}
		for (int i=0; i<count; i++ ) {
			GameObject z = Instantiate(originalItem) as GameObject;
			z.transform.parent = grid.transform;
			z.transform.localScale = new Vector3(342,342,1);
			z.transform.localPosition = new Vector3(0,-12,-1);
			z.GetComponent<UISprite>().spriteName = zombies[i];
			z.GetComponent<UISprite>().MakePixelPerfect();
		}
		grid.Reposition();
	}

	public void OnContinue(){
		snipUIManager.hideNewZombieTypeController();
	}
}
