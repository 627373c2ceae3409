using UnityEngine;
/// <summary>
/// ExecuteInEditMode makes the effect render in the editor as well as at runtime.
/// </summary>
[ExecuteInEditMode]
public class WeaponAssist : ImageEffectBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
    }

    void OnGUI()
    {
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Passes each frame through the distortion material with zero amount and zero offsets.
        ImageEffects.RenderDistortion(material, source, destination, 0.0f, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f));
    }
}
