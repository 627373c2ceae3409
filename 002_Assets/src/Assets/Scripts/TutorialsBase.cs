/*
 * Base for tutorial steps. It holds the PlayerTutorialsController that spawned the step and the UI
 * controller the step drives.
 */
using UnityEngine;

public class TutorialsBase : MonoBehaviour {
	
	public PlayerTutorialsController playerTutorialsController;
	public TutorialsUIController controller;
}
