/*
 * Pulses the widget from white toward red and back while the UI manager's `showLuckAmmo` flag is
 * set.
 */
using UnityEngine;

public class EndlessSnipUIAmmoShake : MonoBehaviour
{
    public UIWidget widget;
    public EndlessSniperUIManager endlessSniperUIManager;

    private float speed;
    private float rate;
    // Use this for initialization
    void Start ()
    {
        speed = 0;
        rate = 1;
    }

    // Update is called once per frame
    void Update ()
    {
        // At rest (rate 1, speed 0) with the flag set, rate falls at 2 per second; below 0.1 it
        // climbs back, and on reaching 1 it stops until the flag starts it again.
        if (rate >= 1 && endlessSniperUIManager.showLuckAmmo && speed == 0)
            speed = -2;
        else if (rate < 0.1f)
            speed = 2;
        else if (rate >= 1)
        {
            rate = 1;
            speed = 0;
        }

        rate += speed * Time.deltaTime;
        // `rate` drives only green and blue; red stays 1 and alpha is kept.
        widget.color = new Color(1, rate, rate, widget.color.a);

    }
}
