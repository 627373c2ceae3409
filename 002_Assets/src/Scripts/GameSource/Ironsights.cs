/*
 * Each frame, eases the main camera's field of view toward the held weapon's zoomFOV while zoomed
 * and not reloading, and otherwise toward defaultFov.
 */
using UnityEngine;

public class Ironsights : MonoBehaviour
{
    public float defaultFov = 60f;
    public float zoomSpeed = 8f;
    public PlayerWeapons playerWeapons;
    [HideInInspector] public bool reloading;

    void Update()
    {
        bool zoomed = GetComponent<FPSPlayer>().zoomed && !reloading;
        float fov = zoomed ? playerWeapons.weaponOrder[playerWeapons.childNum].GetComponent<WeaponBehavior>().zoomFOV : defaultFov;
        // Capping the step at 1 keeps a long frame from overshooting the target.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Mathf.Min(1f, Time.deltaTime * zoomSpeed));
    }
}
