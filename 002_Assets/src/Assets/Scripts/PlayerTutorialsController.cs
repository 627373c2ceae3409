/*
 * Runs the tutorial sequence. On Start it uses GameSetting's saved player configuration, or
 * debugIndex, to decide whether a step should run; if not, it deactivates itself. When a step
 * runs, it spawns the matching prefab from Resources under parent and zeroes the event mask of
 * every other UICamera. Each spawned TutorialsBase step gets a reference back to this controller,
 * calls OnStateOver to save progress and loadTutorialsState to spawn the next step.
 * enableEventMask gives input back to the other UI cameras.
 */
using UnityEngine;
using System.Collections;

public class PlayerTutorialsController : MonoBehaviour {

	public Transform parent;
	public int debugIndex;
	public UICamera selfCamera;
	public bool isEndlessSniper = false;
	public bool isChrisMode = false;
	public bool shouldLordChrisForce = false;
	
	// Use this for initialization
	void Start () {
		// Forcing applies only when chrisTutorialsState is 0. It moves the state straight to 2, so
		// the 1-to-3 range check below can pass.
		if (shouldLordChrisForce && GameSetting.GetInstance().playerConfiguration.chrisTutorialsState == 0) {
			GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = 2;
		}
		
		// Steps run only when the main tutorialsState is 1 to 48, a debug step is set, scope mode
		// is still new in endless sniper, or isChris is on with chrisTutorialsState 1 to 3;
		// otherwise the else branch hides this object.
		if (
			(GameSetting.GetInstance().playerConfiguration.tutorialsState > 0 && GameSetting.GetInstance().playerConfiguration.tutorialsState <= 48) || 
			(debugIndex > 0) ||
			(isEndlessSniper && !GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode) ||
			(GameSetting.GetInstance().isChris && GameSetting.GetInstance().playerConfiguration.chrisTutorialsState > 0 && GameSetting.GetInstance().playerConfiguration.chrisTutorialsState <= 3		)
		) {
			
			// The branch order is a priority: debugIndex wins over endless sniper, which wins over
			// the saved main state. ShowChris runs only once the main tutorial is over and parent
			// has no spawned step yet.
			if (debugIndex > 0) {
				loadTutorialsState(debugIndex, 0);
			}
			else if (isEndlessSniper) {
				if (!GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode) {
					loadTutorialsState(1, 0);
				}
			}
			else if (!GameSetting.GetInstance().isTutorialsOver) {	
				loadTutorialsState(GameSetting.GetInstance().playerConfiguration.tutorialsState, 0);
			}
			else if (isChrisMode && parent.childCount == 0) {
				ShowChris();
			}
			
			// The first child must carry this controller's own UICamera. It is skipped below, so
			// while a step runs it is the only UI camera whose mask is not set to 0, which lets no
			// layer through.
			selfCamera = gameObject.transform.GetChild(0).GetComponent<UICamera>();
			foreach (Camera c in Camera.allCameras) {
				UICamera uiCamera = c.GetComponent<UICamera>();
				if (uiCamera != null && uiCamera != selfCamera) {
					uiCamera.eventReceiverMask = 0;
				}
			}
			
		}
		else {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Progress is saved as the next step number; for example, finishing state 5 stores 6. Endless
	/// sniper saves nothing here, and isChrisMode writes chrisTutorialsState instead of
	/// tutorialsState.
	/// </summary>
	public void OnStateOver(int state) {
		if (!isEndlessSniper && !isChrisMode) {
			GameSetting.GetInstance().playerConfiguration.tutorialsState = state+1;
			GameSetting.GetInstance().save();
			Debug.Log("OnStateOver:"+state);
		}
		if (!isEndlessSniper && isChrisMode) {
			GameSetting.GetInstance().playerConfiguration.chrisTutorialsState = state+1;
			GameSetting.GetInstance().save();
		}
	}
	
	/// <summary>
	/// The default path is Tutorials/Tutorials_N. Endless sniper switches it to
	/// Tutorials_Endless_N, and isChrisMode overrides both; for example, state 3 loads
	/// Tutorials/Chris_Tutorials_3.
	/// </summary>
	IEnumerator loadTutorialsStateDelay(int state, float delay) {
		yield return new WaitForSeconds(delay);
		string stateprefix = "Tutorials/Tutorials_"+state;
		
		if (isEndlessSniper)
			stateprefix = "Tutorials/Tutorials_Endless_"+state;

		
		if (isChrisMode) {
			stateprefix = "Tutorials/Chris_Tutorials_"+state;
		}
		
		// The prefab must exist and carry a TutorialsBase. It is placed under parent at unit scale
		// and zero local position, and given this controller so it can report back.
		GameObject g = Instantiate(Resources.Load(stateprefix)) as GameObject;
		g.transform.parent = parent;
		g.transform.localScale = new Vector3(1,1,1); 
		g.transform.localPosition = new Vector3( 0, 0, 0);
		g.GetComponent<TutorialsBase>().playerTutorialsController = this;
	}
	
	public void loadTutorialsState(int state, float delay) {
		StartCoroutine(loadTutorialsStateDelay(state, delay));
	}
	
	/// <summary>
	/// Reverses the masking done in Start: the other UI cameras receive the NGUI layer with
	/// multi-touch, and this controller's own camera receives nothing.
	/// </summary>
	public void enableEventMask() {
		foreach (Camera c in Camera.allCameras) {
			UICamera uiCamera = c.GetComponent<UICamera>();
			if (uiCamera != null && uiCamera != selfCamera) {
				uiCamera.eventReceiverMask = 1<<LayerMask.NameToLayer("NGUI");
				uiCamera.allowMultiTouch = true;
			}
		}
		selfCamera.eventReceiverMask = 0;
		
	}
	
	/// <summary>
	/// Loads the step named by the saved chrisTutorialsState at once, with no coroutine delay. It
	/// also sets isChrisMode, so later OnStateOver calls save to chrisTutorialsState.
	/// </summary>
	public void ShowChris() {	
		isChrisMode = true;
		int state = GameSetting.GetInstance().playerConfiguration.chrisTutorialsState;
		string stateprefix = "Tutorials/Chris_Tutorials_"+state;
		GameObject g = Instantiate(Resources.Load(stateprefix)) as GameObject;
		g.transform.parent = parent;
		g.transform.localScale = new Vector3(1,1,1); 
		g.transform.localPosition = new Vector3( 0, 0, 0);
		g.GetComponent<TutorialsBase>().playerTutorialsController = this;
	}

}
