/*
 * Runs one tutorial step's UI. After delayInit it moves the objects named in uiPaths, and all
 * their children, onto the Tutorials layer and into this object's UIPanel, recording each one's
 * original layer and panel. It also adds a click hook to the object at triggerPath. Mask releases
 * and trigger clicks are forwarded by SendMessage to eventObject, which the step component sets in
 * its Start. ShowMaskDisappear fades the mask and undoes the changes that Init recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TutorialsUIController : MonoBehaviour {
	public TypewriterEffect description;
	public GameObject mmModeObject;
	public bool debug;
	public UIPanel mask;
	public UIRoot root;
	public GameObject eventObject;
	public UILabel notifyLabel;
	public string[] uiPaths;
	public string triggerPath;
	public bool disableOriginalMessage;
	public UIPanel panel;
	
	private int originalLayer;
	
	public float delayShowTime;
	public GameObject[] delayShowObjects;
	
	/// <summary>
	/// Set in Init from triggerPath. ShowMaskDisappear uses it to re-enable that object's
	/// UIButtonMessage components.
	/// </summary>
	[HideInInspector]
	public GameObject triggerObject;
	public float delayInit;
	
	/// <summary>
	/// A snapshot taken before the layer change: the widget's current panel (null when there is no
	/// UIWidget) and the object's layer, so both can be restored.
	/// </summary>
	private class UIInfo {
		public GameObject g;
		public UIPanel originalPanel;
		public int originalLayer;
		public UIInfo(GameObject g) {
			this.g = g;
			if (g.GetComponent<UIWidget>() != null) {
				originalPanel = g.GetComponent<UIWidget>().panel;	
			}
			originalLayer = g.layer;
		}
	}
	
	private List<UIInfo> infoList = new List<UIInfo>();
		
	// Use this for initialization
	void Start () {
		StartCoroutine(Init());
		// delayShow runs only when objects are listed. It activates them after delayShowTime,
		// independently of the delayInit wait.
		if (delayShowObjects != null && delayShowObjects.Length > 0) {
			StartCoroutine(delayShow());
		}
		
	}
	
	public IEnumerator delayShow() {
		yield return new WaitForSeconds(delayShowTime);
		foreach (GameObject g in delayShowObjects) {
			g.SetActive(true);
		}
	}
	
	IEnumerator Init() {
		yield return new WaitForSeconds(delayInit);
		panel = GetComponent<UIPanel>();
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		// Empty paths are skipped, and a path that finds nothing logs an error while the rest
		// still proceed. GameObject.Find only returns active objects, so an inactive one is
		// reported as missing.
		foreach (string path in uiPaths) {
			if (path!= null && path.Length>0) {
				GameObject g = GameObject.Find(path);
				if (g!=null) {
					changeLayerRecursively(g, LayerMask.NameToLayer("Tutorials"));
					Debug.Log("path:"+path);
				}
				else {
					Debug.LogError("Cannot find gameobject:" + path);
				}
			}
		}

		foreach (UIInfo i in infoList) {
			UIWidget w = i.g.GetComponent<UIWidget>();
			UIPanel originalPanel = i.originalPanel;
			// Only objects that had both a UIWidget and a panel are moved to this panel; the
			// others only change layer.
			if (w!=null && originalPanel!=null) {
				w.panel = panel;
				originalPanel.RemoveWidget(w);
				panel.AddWidget(w);
			}
		}
		
		triggerObject = GameObject.Find (triggerPath);
		if (triggerObject!=null) {
			// With disableOriginalMessage set, the trigger's first existing UIButtonMessage is
			// disabled, so the trigger must already carry one.
			if (disableOriginalMessage) {
				UIButtonMessage m = triggerObject.GetComponent<UIButtonMessage>();
				m.enabled = false;
			}
			// The added hook sends OnTriggerClick to this object on click, and this object
			// forwards it to eventObject.
			triggerButtonMessage = triggerObject.AddComponent<UIButtonMessage>();
			triggerButtonMessage.target = gameObject;
			triggerButtonMessage.functionName = "OnTriggerClick";
			triggerButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Ticking debug in the inspector runs ShowMaskDisappear once and clears the flag.
		if (debug) {
			ShowMaskDisappear();
			debug = false;
		}
	}
	
	public void ShowMMAndWord(string word) {
		description.ShowText(word);

	}
	

	
	/// <summary>
	/// A release while the typewriter text is still printing only completes the text. The next
	/// release goes to eventObject, whose receiver is optional.
	/// </summary>
	public void OnMaskRelease() {
		if (description != null && !description.isFinished()) {
			description.finishLabel();
		}
		else {
			eventObject.SendMessage("OnMaskRelease", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnTriggerClick() {
		eventObject.SendMessage("OnTriggerClick", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShowMaskDisappear() {
		if (mask != null) {
			TweenAlpha.Begin(mask.gameObject, 0.35f, 0f);
		}
		// A widget returns to its original panel only if it is active and enabled; otherwise its
		// panel is cleared. Every recorded object gets its original layer back either way.
		foreach (UIInfo i in infoList) {
			UIWidget w = i.g.GetComponent<UIWidget>();
			UIPanel originalPanel = i.originalPanel;
			if (w!=null && originalPanel!=null) {
				panel.RemoveWidget(w);
				Debug.Log("originalPanel:" + originalPanel.gameObject.name+" "+w.gameObject.name + " "+ w.gameObject.activeInHierarchy);
				if (w.gameObject.activeInHierarchy && w.enabled == true) {
					w.panel = originalPanel;	
					originalPanel.AddWidget(w);
				}
				else {
					w.panel = null;
				}

				w.MarkAsChanged();
			}
			
			
			Debug.Log("Check object:" + i.g.name);
			i.g.layer = i.originalLayer;

		}
		// Removes the added hook and re-enables every UIButtonMessage on the trigger, so the
		// trigger reacts as it did before the step.
		if (triggerButtonMessage != null) {
			Destroy(triggerButtonMessage);
		}
		if (disableOriginalMessage && triggerObject != null) {
			UIButtonMessage[] ms = triggerObject.GetComponents<UIButtonMessage>();
			foreach	(UIButtonMessage m in ms) {
				m.enabled = true;
			}
		}
	}
	
	UIButtonMessage triggerButtonMessage;
	
	/// <summary>
	/// Records each object before its children, so infoList lists parents ahead of their
	/// descendants.
	/// </summary>
	private void changeLayerRecursively(GameObject g, int layer) {
		infoList.Add(new UIInfo(g));
		g.layer = layer;
		foreach (Transform t in g.transform) {
			changeLayerRecursively(t.gameObject, layer);
		}
	}
	
	
}
