/*
 * Draws a texture with immediate-mode GUI at the object's x and y, scaled by the ScreenUtil rates,
 * with draw order taken from z, in the editor as well.
 */
using UnityEngine;
using Lantevan.Base;
using Lantevan.BannerAd;

[ExecuteInEditMode]
public class CustomGUITexture : MonoBehaviour
{
	public Texture2D texture;
	void OnGUI()
	{
		GUI.depth = (int)transform.position.z;
		
		Matrix4x4 temp = GUI.matrix;
		
		GUI.matrix = Matrix4x4.Scale(new Vector3(ScreenUtil.rateX, ScreenUtil.rateY, 1));

		GUISupport.DrawTexture(texture, transform.position.x, transform.position.y, 1);

		GUI.matrix = temp;
	}
}
