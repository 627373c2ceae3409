/*
 * Paints a tinted full-screen texture over the GUI and fades its alpha, reloading the current
 * level after a fade out and then destroying itself. FadeAndLoadLevel must come first: it builds
 * the 1x1 white texture OnGUI needs and keeps the object alive across the load.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadFade : MonoBehaviour
{
    public Color color;
    private Texture2D fadeTexture;

    public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeIn)
    {
        this.color = color;
        fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(0, 0, Color.white);
        fadeTexture.Apply();
        DontDestroyOnLoad(gameObject);
        StartCoroutine(DoFade(fadeLength, fadeIn));
    }

    IEnumerator DoFade(float fadeLength, bool fadeIn)
    {
        float time = 0f;
        while (time < fadeLength) {
            time += Time.deltaTime;
            float t = Mathf.InverseLerp(0f, fadeLength, time);
            // t runs from 0 to 1 over fadeLength: fading in takes alpha from 1 to 0, fading out
            // from 0 to 1.
            color.a = fadeIn ? 1f - t : t;
            yield return null;
        }
        if (!fadeIn) {
            color.a = 1f;
            Application.LoadLevel(Application.loadedLevelName);
            yield return null;
        }
        Destroy(gameObject);
    }

    void OnGUI()
    {
        if (fadeTexture == null) return;
        GUI.color = color;
        // A low depth draws this above other OnGUI layers.
        GUI.depth = -1000;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
    }
}
