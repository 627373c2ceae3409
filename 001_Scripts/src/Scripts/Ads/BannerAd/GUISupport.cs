/*
 * Provides immediate-mode GUI helpers: a coroutine that fades GUI.color after a delay and a
 * condition, texture drawing at a corner or centred with scaling, and GUIButton, a textured button
 * that reports a click on release. GUIButton keeps its pressed state between OnGUI calls, so each
 * button needs its own instance, called on every GUI pass.
 */
using System;
using UnityEngine;
using System.Collections;

namespace Lantevan.BannerAd
{
	public static class GUISupport
	{
		//after waitting 'seconds', begin to fade texture in certain condition
		//waitFor is the condition caller
		//will fade-out texture forever
		public static IEnumerator FadeInAndOut(float seconds, Func<bool> waitFor)
		{
			// Runs in three phases: wait the given seconds of frame time, wait until waitFor
			// returns true, then lower alpha by 0.1 per frame, reaching 0 after about ten frames.
			float alpha = 1f;
			float timeCount = 0;
			
			while (timeCount < seconds)
			{
				timeCount += Time.deltaTime;
				yield return 0;
			}
			
			while (!waitFor())
			{
				yield return 0;
			}
			
			while (alpha > 0)
			{
				alpha -= 0.1f;
				
				if (alpha < 0)
				{
					alpha = 0;
				}
				
				GUI.color = new Color(1, 1, 1, alpha);
				yield return 0;
			}
		}
		
		public static GUIButton CreateGUIButton()
		{
			return new GUIButton();
		}
		
		//draw the texture EXACTLY on the position( x,y)
		public static void DrawTexture(Texture2D tex, float x, float y, float scale)
		{
			// The rect uses the texture's own size times scale: a 200x100 texture at 0.5 gives
			// 100x50 with its corner at (x, y).
			GUI.DrawTexture(new Rect(x, y, tex.width * scale, tex.height * scale), tex);
		}
		
        public static void DrawTexture(Texture2D tex, float x, float y, float width, float height, float scale)
        {
            GUI.DrawTexture(new Rect(x, y, width * scale, height * scale), tex);
        }
        
		//draw the texture middle of screen(midx,midy)
		public static void DrawTextureMiddle(Texture2D tex, float midx, float midy, float scaleX, float scaleY)
		{
			// Centring subtracts half the scaled size: a 200x100 texture at scale 0.5, 0.5 and
			// (400, 300) fills the rect (350, 275, 100, 50).
			float width = tex.width * scaleX;
			float height = tex.height * scaleY;

			GUI.DrawTexture(new Rect(
                                    midx - width / 2f,
                                    midy - height / 2f, 
                                    width,
                                    height), tex);
		}
		
		public static void DrawTextureMiddleWithSize(Texture2D tex, float midx, float midy, float width, float height, float scale)
		{
            width *= scale;
            height *= scale;
			GUI.DrawTexture(new Rect(midx - width/2f, midy - height/2f, width, height), tex);
		}
	}
	
	public class GUIButton
	{
		private bool _pressed;
		public GUIButton()
		{
		}

		public bool OnGUI(Texture2D normal, Texture2D press, float x, float y)
		{
			var texture = normal;
			if (Input.GetMouseButton(0))
			{
				float mouseX = Input.mousePosition.x;
				// Input.mousePosition counts y from the bottom while GUI counts from the top, and
				// the inverse GUI matrix maps the point into the same scaled space as x and y.
				float mouseY = Screen.height - Input.mousePosition.y;
                Vector3 pos = GUI.matrix.inverse.MultiplyPoint(new Vector3(mouseX, mouseY, 1));
				mouseX = pos.x;
				mouseY = pos.y;
				
				
				if (mouseX > x && mouseX < x + normal.width && mouseY > y && mouseY < y + normal.height)
				{
					// A press starts only when the button goes down inside the bounds; holding the
					// button while sliding in does not arm it.
					if (!_pressed && Input.GetMouseButtonDown(0))
					{
						_pressed = true;
					}
					texture = press;
				}
			}

			var ret = false;
			
			if (_pressed)
			{
				// On the release frame GetMouseButton is false, so the bounds are not checked
				// again; a button pressed inside and then released returns true once.
				if (Input.GetMouseButtonUp(0))
				{
					_pressed = false;
					ret = true;
				}
				
				// Dragging outside while the button is held shows the normal texture and disarms
				// the button, so that release does not count.
				if(texture == normal)
				{
					_pressed = false;
				}
			}
			
			GUI.DrawTexture(new Rect(x, y, texture.width, texture.height),texture);
			
			return ret;
		}
		
		/// <summary>
		/// Same logic as the overload above, but the hit area and drawn size come from w and h
		/// instead of the normal texture's size.
		/// </summary>
		public bool OnGUI(Texture2D normal, Texture2D press, float x,float y,float w,float h)
		{
			var texture = normal;
			if (Input.GetMouseButton(0))
			{
				float mouseX = Input.mousePosition.x;
				float mouseY = Screen.height - Input.mousePosition.y;
				
                Vector3 pos = GUI.matrix.inverse.MultiplyPoint(new Vector3(mouseX, mouseY, 1));
				mouseX = pos.x;
				mouseY = pos.y;
				
				if (mouseX > x && mouseX < x + w && mouseY > y && mouseY < y + h)
				{
					if (!_pressed && Input.GetMouseButtonDown(0))
					{
						_pressed = true;
					}
					texture = press;
				}
			}
			
			var ret = false;
			
			if (_pressed)
			{
				if (Input.GetMouseButtonUp(0))
				{
					_pressed = false;
                    ret = true;
				}
				
				if (texture == normal)
				{
					_pressed = false;
				}
			}

            GUI.DrawTexture(new Rect(x, y, w, h), texture);
			
			return ret;
		}
	}
}
