using UnityEngine;

// On "FPS Player": the player walks only along the story's paths (CharacterPathController sends OnMoveStart/OnMoveEnd);
// while moving the crosshair spreads.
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
