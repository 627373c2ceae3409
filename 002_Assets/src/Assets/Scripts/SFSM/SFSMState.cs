/*
 * Serializable story-state data: word lists for before and after a mission, plus a deltaTime.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFSMState {
	public List<string> missionFrontWords;
	public List<string> missionAfterWords;
	public double deltaTime;
}
