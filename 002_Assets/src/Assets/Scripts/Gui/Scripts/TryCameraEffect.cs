/*
 * Post-processes the camera image by blitting the rendered source into the destination through
 * mat, logging each frame.
 */
using UnityEngine;

public class TryCameraEffect : MonoBehaviour {

	public Material mat;
	
	void OnRenderImage(RenderTexture	src, RenderTexture  dest) {
		Debug.Log("OnRenderImage");
		Graphics.Blit(src, dest,	mat);
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
