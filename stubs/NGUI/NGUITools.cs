// NGUI 2.x stand-in: the NGUITools helpers the game calls (sound, hierarchy look-ups).
using UnityEngine;

static public class NGUITools
{
	// The UI sounds' volume: the game sets it from its own sound setting (the host puts it back to 1 between tests).
	static public float soundVolume = 1f;

	static public AudioSource PlaySound (AudioClip clip) { return PlaySound(clip, 1f, 1f); }

	// Plays clip once at volume * soundVolume from an AudioSource on the main camera (where the listener sits).
	static public AudioSource PlaySound (AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		Camera cam = Camera.main;
		if (clip == null || volume <= 0.01f || cam == null || !GetActive(cam.gameObject)) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	static public bool GetActive (GameObject go) { return go != null && go.activeInHierarchy; }

	// The top object of go's hierarchy.
	static public GameObject GetRoot (GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	// The first T on go or above it.
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The first enabled camera that draws the layer.
	static public Camera FindCameraForLayer (int layer)
	{
		foreach (Camera c in Camera.allCameras) if ((c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}
}
