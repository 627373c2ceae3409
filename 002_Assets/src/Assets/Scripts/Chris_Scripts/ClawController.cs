/*
 * Fades a claw sprite out over time and lets callers restart the fade with the claw mirrored to
 * face left or right.
 */
using UnityEngine;

public class ClawController : MonoBehaviour
{
    public UISprite sprite;
    public float speed;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (sprite.alpha > 0.0f)
        {
            // Alpha falls by `speed` per second, and the sprite stays drawn until alpha reaches
            // zero or below.
            sprite.alpha -= Time.deltaTime * speed;
            sprite.enabled = true;
        }
        else
        {
            sprite.enabled = false;
        }
    }

    public void ShowClaw(bool isLeft)
    {
        // Calls made while an earlier claw is still fading are ignored, so a running fade is never
        // cut short.
        if (sprite.alpha <= 0.0f)
        {
            sprite.alpha = 1.167f;
            Vector3 scaleTmp = sprite.transform.localScale;
            // Taking the absolute value before the optional negation gives a fixed facing,
            // whatever flip was left from the previous call.
            scaleTmp.x = Mathf.Abs(scaleTmp.x);
            if (!isLeft)
            {
                scaleTmp.x = -scaleTmp.x;
            }
            sprite.transform.localScale = scaleTmp;
        }
    }
}
