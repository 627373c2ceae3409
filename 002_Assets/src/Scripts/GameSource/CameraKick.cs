/*
 * StartPainKick snaps to a kick rotation and eases toward a settle rotation; within half a degree,
 * the camera eases back to identity. endPainKick snaps to identity at once.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour
{
    public float kickSpeed = 12f;
    public float returnSpeed = 4f;
    private bool kicking;
    private Quaternion settleRotation;

    public void StartPainKick(Quaternion kickRotation, Quaternion settle)
    {
        transform.localRotation = kickRotation;
        settleRotation = settle;
        kicking = true;
    }

    public void endPainKick()
    {
        kicking = false;
        transform.localRotation = Quaternion.identity;
    }

    void Update()
    {
        if (kicking) {
            // At 60 fps and kickSpeed 12, each frame covers 20% of the remaining turn; Min caps a
            // long frame at a full step.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, settleRotation, Mathf.Min(1f, Time.deltaTime * kickSpeed));
            kicking = Quaternion.Angle(transform.localRotation, settleRotation) > 0.5f;
        } else {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Mathf.Min(1f, Time.deltaTime * returnSpeed));
        }
    }
}
