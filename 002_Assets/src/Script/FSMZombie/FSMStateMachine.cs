/*
 * Holds one current state: changeToNextState exits the old state, enters the new one, then stores
 * it.
 */
using UnityEngine;

public class FSMStateMachine
{
	public FSMBaseState currentState;
	
	public void FSMUpdate ()
	{
		currentState.DoExecute ();
	}
	
	public void changeToNextState (FSMBaseState state)
	{
		if (currentState != null) {
			currentState.DoExit ();
		}
		state.DoEnter ();
		currentState = state;
	}
}
