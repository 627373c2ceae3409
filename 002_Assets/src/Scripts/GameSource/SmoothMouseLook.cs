/*
 * Turns this transform by touch drag as yaw and pitch angles, added to the starting local rotation
 * and clamped to the min/max ranges. While behaviour is locked, it slerps toward an object named
 * LookAtTarget instead and writes the result back into those angles, so touch control resumes from
 * there.
 */
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    public Camera ignoreCamera;
    public PlayerPropsManager playerPropsManager;
    public float degreesPerPixel = 0.3f;
    public float lerpViewSpeed = 4f;
    public float minimumX = -180f;
    public float maximumX = 180f;
    public float minimumY = -60f;
    public float maximumY = 60f;
    private float sensitivity;
    private float rotationX;
    private float rotationY;
    private bool isTutorials;
    private Quaternion originalRotation;

    void Start()
    {
        originalRotation = transform.localRotation;
        OnUpdateSensitivity();
    }

    public void OnUpdateSensitivity()
    {
        sensitivity = (float)GameSetting.GetInstance().playerConfiguration.sensitivity;
    }

    public void setIsTutorialsTrue() { isTutorials = true; }
    public void setIsTutorialsFalse() { isTutorials = false; }

    void Update()
    {
        // A near-zero time scale counts as paused, so the view does not turn.
        if (Time.timeScale < 0.01f) return;
        if (playerPropsManager.lockUserBehaviour) {
            GameObject target = GameObject.Find("LookAtTarget");
            if (playerPropsManager.continueLerpView && target != null) {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Mathf.Min(1f, Time.deltaTime * lerpViewSpeed));
                Vector3 e = (Quaternion.Inverse(originalRotation) * transform.localRotation).eulerAngles;
                // Euler angles come back in 0..360; DeltaAngle maps 350 to -10 so the value fits
                // the signed clamp ranges.
                rotationX = Mathf.DeltaAngle(0f, e.y);
                rotationY = -Mathf.DeltaAngle(0f, e.x);
            }
            return;
        }
        if (isTutorials) return;
        foreach (Touch touch in Input.touches) {
            RaycastHit hit;
            // A touch that hits an object on ignoreCamera's layer, as seen by that camera, is
            // skipped, so drags on those controls do not turn the view.
            if (ignoreCamera != null && Physics.Raycast(ignoreCamera.ScreenPointToRay(touch.position), out hit, 1000f, 1 << ignoreCamera.gameObject.layer)) continue;
            // Scaling by fieldOfView/60 slows turning when zoomed: at 30 degrees with sensitivity
            // 1, the rate is 1 × 0.3 × 30/60 = 0.15 degrees per pixel.
            float rate = sensitivity * degreesPerPixel * Camera.main.fieldOfView / 60f;
            rotationX = Mathf.Clamp(rotationX + touch.deltaPosition.x * rate, minimumX, maximumX);
            rotationY = Mathf.Clamp(rotationY + touch.deltaPosition.y * rate, minimumY, maximumY);
            transform.localRotation = originalRotation * Quaternion.AngleAxis(rotationX, Vector3.up) * Quaternion.AngleAxis(rotationY, -Vector3.right);
            // Only the first touch that is not skipped turns the view.
            break;
        }
    }
}
