// Plug-in stand-in: iTween (Bob Berkebile's tween library), the calls the game makes. Each tween is an iTween component
// on the target that eases over frames (scaled time, or real time with "ignoretimescale") and calls back by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeInQuart, easeInOutQuart, easeOutQuint, easeOutExpo, linear, easeOutBack }
	public enum LoopType { none }

	public string type, method;
	public EaseType easeType;
	public float time, delay;
	public bool isRunning;

	Hashtable args;
	bool isLocal, useRealTime;
	float percentage, runningTime, lastRealTime;
	Vector3 from, to, prev;
	Vector3[] path;
	AudioSource audioSource;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hashTable = new Hashtable (args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hashTable [args [i]] = args [i + 1];
		return hashTable;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo (target, Hash ("position", position, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, "move", "to"); }
	public static void MoveBy (GameObject target, Hashtable args) { Launch (target, args, "move", "by"); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, args, "scale", "to"); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { RotateTo (target, Hash ("rotation", rotation, "time", time)); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, args, "rotate", "to"); }
	public static void RotateAdd (GameObject target, Vector3 amount, float time) { Launch (target, Hash ("amount", amount, "time", time), "rotate", "add"); }
	public static void PunchPosition (GameObject target, Hashtable args) { Launch (target, args, "punch", "position"); }
	public static void PunchRotation (GameObject target, Hashtable args) { Launch (target, args, "punch", "rotation"); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, "value", "to"); }

	public static void AudioTo (GameObject target, float volume, float pitch, float time)
	{
		// audio fades default to linear, as in iTween
		Launch (target, Hash ("volume", volume, "pitch", pitch, "time", time, "easetype", EaseType.linear), "audio", "to");
	}

	static void Launch (GameObject target, Hashtable args, string type, string method)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.type = type;
		tween.method = method;
		tween.time = tween.Float ("time", 1f);
		tween.delay = tween.Float ("delay", 0f);
		tween.easeType = args.Contains ("easetype") ? (EaseType)args ["easetype"] : EaseType.easeOutExpo;
		tween.isLocal = tween.Bool ("islocal", false);
		tween.useRealTime = tween.Bool ("ignoretimescale", false);
		tween.lastRealTime = Time.realtimeSinceStartup;
	}

	float Float (string key, float value) { return args.Contains (key) ? Convert.ToSingle (args [key]) : value; }
	bool Bool (string key, bool value) { return args.Contains (key) ? (bool)args [key] : value; }

	Vector3 Target (string key, Vector3 value)
	{
		if (args.Contains (key))
			return (Vector3)args [key];
		return new Vector3 (Float ("x", value.x), Float ("y", value.y), Float ("z", value.z));
	}

	void Update ()
	{
		if (!isRunning) {
			if (delay > 0f && (delay -= Step ()) > 0f)
				return;
			TweenStart ();
		}
		if (percentage < 1f) {
			Apply ();
			CallBack ("onupdate");
			runningTime += Step ();
			percentage = runningTime / time;
		} else {
			isRunning = false;
			percentage = 1f;
			Apply ();
			if (type == "value")
				CallBack ("onupdate");
			Dispose ();
			CallBack ("oncomplete");
		}
	}

	float Step ()
	{
		if (!useRealTime)
			return Time.deltaTime;
		float now = Time.realtimeSinceStartup, step = now - lastRealTime;
		lastRealTime = now;
		return step;
	}

	void TweenStart ()
	{
		// a new tween of the same kind takes over from a running one
		if (type != "value")
			foreach (iTween other in GetComponents<iTween> ())
				if (other != this && other.isRunning && other.type == type && other.method == method)
					other.Dispose ();
		isRunning = true;
		Transform t = transform;
		switch (type + method) {
		case "moveto":
			from = isLocal ? t.localPosition : t.position;
			if (args.Contains ("path"))
				path = CatmullRomPoints ((Vector3[])args ["path"]);
			else
				to = Target ("position", from);
			break;
		case "scaleto":
			from = t.localScale;
			to = Target ("scale", from);
			break;
		case "rotateto":
			from = isLocal ? t.localEulerAngles : t.eulerAngles;
			to = Target ("rotation", from);
			to = new Vector3 (Clerp (from.x, to.x), Clerp (from.y, to.y), Clerp (from.z, to.z));
			break;
		case "valueto":
			from = new Vector3 (Float ("from", 0f), 0f, 0f);
			to = new Vector3 (Float ("to", 0f), 0f, 0f);
			break;
		case "audioto":
			audioSource = GetComponent<AudioSource> ();
			from = new Vector3 (audioSource.volume, audioSource.pitch, 0f);
			to = new Vector3 (Float ("volume", from.x), Float ("pitch", from.y), 0f);
			break;
		default: // moveby, rotateadd, punch: relative amounts
			from = prev = Vector3.zero;
			to = (Vector3)args ["amount"];
			break;
		}
	}

	// shortest way round for an euler angle, as iTween's clerp
	static float Clerp (float start, float end)
	{
		return end - start < -180f ? end + 360f : end - start > 180f ? end - 360f : end;
	}

	// the path's nodes with the start added (movetopath) and the end control points of a Catmull-Rom spline
	Vector3[] CatmullRomPoints (Vector3[] nodes)
	{
		bool plotStart = from != nodes [0] && Bool ("movetopath", true);
		int offset = plotStart ? 2 : 1;
		Vector3[] pts = new Vector3[nodes.Length + offset + 1];
		pts [1] = from;
		Array.Copy (nodes, 0, pts, offset, nodes.Length);
		int n = pts.Length;
		pts [0] = pts [1] + (pts [1] - pts [2]);
		pts [n - 1] = pts [n - 2] + (pts [n - 2] - pts [n - 3]);
		return pts;
	}

	Vector3 Interp (float t)
	{
		int sections = path.Length - 3, i = Mathf.Min (Mathf.FloorToInt (t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = path [i], b = path [i + 1], c = path [i + 2], d = path [i + 3];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	float Ease (float v)
	{
		switch (easeType) {
		case EaseType.easeInQuad: return v * v;
		case EaseType.easeInQuart: return v * v * v * v;
		case EaseType.easeInOutQuart:
			v *= 2f;
			if (v < 1f)
				return .5f * v * v * v * v;
			v -= 2f;
			return -.5f * (v * v * v * v - 2f);
		case EaseType.easeOutQuint: v -= 1f; return v * v * v * v * v + 1f;
		case EaseType.easeOutBack: v -= 1f; return v * v * (2.70158f * v + 1.70158f) + 1f;
		case EaseType.linear: return v;
		default: return 1f - Mathf.Pow (2f, -10f * v);
		}
	}

	// iTween's punch: a decaying shake that ends where it began
	static float Punch (float v)
	{
		return v <= 0f || v >= 1f ? 0f : Mathf.Pow (2f, -10f * v) * Mathf.Sin (v * 2f * Mathf.PI / .3f);
	}

	void Apply ()
	{
		float e = type == "punch" ? Punch (percentage) : percentage >= 1f ? 1f : Ease (percentage);
		Vector3 value = from + (to - from) * e;
		Transform t = transform;
		switch (type + method) {
		case "moveto":
			if (path != null) {
				value = Interp (Mathf.Clamp01 (e));
				if (Bool ("orienttopath", false)) {
					Vector3 ahead = Interp (Mathf.Clamp01 (Ease (Mathf.Min (1f, percentage + .05f))));
					if (ahead != value)
						t.LookAt (ahead);
				}
			}
			if (isLocal)
				t.localPosition = value;
			else
				t.position = value;
			break;
		case "scaleto":
			t.localScale = value;
			break;
		case "rotateto":
			if (isLocal)
				t.localRotation = Quaternion.Euler (value);
			else
				t.rotation = Quaternion.Euler (value);
			break;
		case "moveby":
		case "punchposition":
			t.position += t.rotation * (value - prev);
			prev = value;
			break;
		case "rotateadd":
		case "punchrotation":
			t.localRotation *= Quaternion.Euler (value - prev);
			prev = value;
			break;
		case "valueto":
			args ["onupdateparams"] = value.x;
			break;
		case "audioto":
			audioSource.volume = value.x;
			audioSource.pitch = value.y;
			break;
		}
	}

	void CallBack (string callbackType)
	{
		if (!args.Contains (callbackType))
			return;
		GameObject target = args.Contains (callbackType + "target") ? (GameObject)args [callbackType + "target"] : gameObject;
		target.SendMessage ((string)args [callbackType], args [callbackType + "params"], SendMessageOptions.DontRequireReceiver);
	}

	void Dispose ()
	{
		isRunning = false;
		enabled = false;
		Destroy (this);
	}
}
