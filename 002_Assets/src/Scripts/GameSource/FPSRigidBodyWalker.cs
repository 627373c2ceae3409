/*
 * Movement hooks: start allows running and tells the crosshair; end blocks running, records the
 * stop time and ends the crosshair motion.
 */
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    [HideInInspector] public bool canRun;
    [HideInInspector] public float sprintStopTime = -10f;
    public CrossHairManager crossHairManager;

    public void OnMoveStart()
    {
        canRun = true;
        crossHairManager.StartMove(0f);
    }

    public void OnMoveEnd()
    {
        canRun = false;
        sprintStopTime = Time.time;
        crossHairManager.EndMove();
    }
}
