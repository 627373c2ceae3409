/*
 * Story setup data: which side the zombies target, the player's start position and look-at point,
 * and a list of SFSMState entries that starts empty in the default constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SFSMStory {
    public enum ZombieTarget {
        Player,
        Npc
    }
    public ZombieTarget zombieTarget;
	public  Vector3 initPlayerPosition;
	public Vector3 initLookAtTargetPosition;
	
	public List<SFSMState> stateList;
	
	public SFSMStory() {
		stateList = new List<SFSMState>();
	}
	
	
	public string GetContent () {
		
		return null;
	}
	public SFSMStory(string content) {
		
			
	}
}
