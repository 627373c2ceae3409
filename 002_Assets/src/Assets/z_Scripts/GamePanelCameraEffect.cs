/*
 * Animates a full-screen image effect by raising rate from 0 by speed per second and passing it,
 * with the mask texture, to the material on each render.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GamePanelCameraEffect : ImageEffectBase
{
    public float rate;
    public Texture2D mask;
    public float speed=1;	
    public UIRoot root;
    private float cutRate;
    // Use this for initialization
    void Start()
    {
        rate = 0;
        root = transform.parent.GetComponent<UIRoot>();
        float w = root.GetFixedWidth();
        float h = root.activeHeight;
        

    }
	
    // Update is called once per frame
    void Update()
    {
        rate += speed * Time.deltaTime;
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Update never caps rate, so it is clamped here before reaching the shader. With speed 1,
        // rate reaches 1 after about one second and stays there.
        if (rate > 1) rate = 1;
        material.SetFloat("_Rate", rate);
        material.SetTexture("_Mask", mask);
        Graphics.Blit(source, destination, material);
    }
}
