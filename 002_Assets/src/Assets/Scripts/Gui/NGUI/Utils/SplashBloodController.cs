/*
 * Starts one randomly chosen splash from bloods that is not currently showing. When every splash
 * is showing nothing happens, so a running fade is never restarted.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashBloodController : MonoBehaviour {
	public SplashBlood[] bloods;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SplashBlood() {
		List<SplashBlood> caches = new List<SplashBlood>();
		for (int i = 0; i < bloods.Length; i++) {
			if (!bloods[i].isShowing()) {
				caches.Add(bloods[i]);
			}
		}
		
		if (caches.Count > 0) {
			SplashBlood blood = caches[UnityEngine.Random.Range(0, caches.Count)];
			if (blood != null) {
				blood.ShowBlood();
			}
		}
	}
}
