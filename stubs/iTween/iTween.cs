// Plug-in stand-in: iTween (Bob Berkebile's tween library), the calls the game makes. Each tween is an iTween component
// on the target that eases over frames (scaled time, or real time with "ignoretimescale") and calls back by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// The curves the game names; a tween that names none slows down towards its end.
	public enum EaseType { easeInQuad, easeInQuart, easeInOutQuart, easeOutQuint, linear, easeOutBack }
	public enum LoopType { none }

	Hashtable args;
	string kind;
	bool started, local, realTime;
	float duration, wait, elapsed, lastReal;
	// Start and end values; for a relative move, turn or shake, the part already applied in done.
	Vector3 from, to, done;
	Quaternion fromRotation, toRotation;
	Vector3[] path;
	AudioSource source;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo (target, Hash ("position", position, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, "moveto"); }
	public static void MoveBy (GameObject target, Hashtable args) { Launch (target, args, "moveby"); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, args, "scaleto"); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { RotateTo (target, Hash ("rotation", rotation, "time", time)); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, args, "rotateto"); }
	public static void RotateAdd (GameObject target, Vector3 amount, float time) { Launch (target, Hash ("amount", amount, "time", time), "rotateadd"); }
	public static void PunchPosition (GameObject target, Hashtable args) { Launch (target, args, "punchposition"); }
	public static void PunchRotation (GameObject target, Hashtable args) { Launch (target, args, "punchrotation"); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, "valueto"); }
	// A volume and pitch fade of the object's AudioSource, at an even pace.
	public static void AudioTo (GameObject target, float volume, float pitch, float time)
	{
		Launch (target, Hash ("volume", volume, "pitch", pitch, "time", time, "easetype", EaseType.linear), "audioto");
	}

	static void Launch (GameObject target, Hashtable args, string kind)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.kind = kind;
		tween.duration = tween.Float ("time", 1f);
		tween.wait = tween.Float ("delay", 0f);
		tween.local = tween.Flag ("islocal");
		tween.realTime = tween.Flag ("ignoretimescale");
		tween.lastReal = Time.realtimeSinceStartup;
	}

	float Float (string key, float value) { return args.Contains (key) ? Convert.ToSingle (args [key]) : value; }
	bool Flag (string key) { return args.Contains (key) && (bool)args [key]; }
	// The Vector3 under key, or else the x, y and z given, each defaulting to value's.
	Vector3 Vector (string key, Vector3 value)
	{
		if (args.Contains (key))
			return (Vector3)args [key];
		return new Vector3 (Float ("x", value.x), Float ("y", value.y), Float ("z", value.z));
	}

	// Seconds since the last frame: game time, or real time for "ignoretimescale".
	float Step ()
	{
		if (!realTime)
			return Time.deltaTime;
		float now = Time.realtimeSinceStartup, step = now - lastReal;
		lastReal = now;
		return step;
	}

	// After its delay, each frame shows where the tween was at the time run until then (the first frame shows the
	// start); once its time is up it shows the end, goes, and calls "oncomplete".
	void Update ()
	{
		if (!started) {
			if (wait > 0f && (wait -= Step ()) > 0f)
				return;
			Begin ();
		}
		bool shake = kind.StartsWith ("punch");
		float share = duration > 0f ? elapsed / duration : 1f;
		if (share < 1f) {
			Put (shake ? Shake (share) : Ease (share));
			Call ("onupdate");
			elapsed += Step ();
			return;
		}
		Put (shake ? 0f : 1f);
		if (kind == "valueto")
			Call ("onupdate");
		enabled = false;
		Destroy (this);
		Call ("oncomplete");
	}

	void Begin ()
	{
		// a newer tween of the same kind on the object replaces a running one (value tweens run side by side)
		if (kind != "valueto")
			foreach (iTween other in GetComponents<iTween> ())
				if (other != this && other.started && other.kind == kind) {
					other.enabled = false;
					Destroy (other);
				}
		started = true;
		Transform t = transform;
		switch (kind) {
		case "moveto":
			from = local ? t.localPosition : t.position;
			if (args.Contains ("path"))
				path = Legs ((Vector3[])args ["path"]);
			else
				to = Vector ("position", from);
			break;
		case "scaleto":
			from = t.localScale;
			to = Vector ("scale", from);
			break;
		case "rotateto":
			fromRotation = local ? t.localRotation : t.rotation;
			toRotation = Quaternion.Euler ((Vector3)args ["rotation"]);
			break;
		case "valueto":
			from = new Vector3 (Float ("from", 0f), 0f, 0f);
			to = new Vector3 (Float ("to", 0f), 0f, 0f);
			break;
		case "audioto":
			source = GetComponent<AudioSource> ();
			from = new Vector3 (source.volume, source.pitch, 0f);
			to = new Vector3 (Float ("volume", from.x), Float ("pitch", from.y), 0f);
			break;
		default:
			from = done = Vector3.zero;
			to = (Vector3)args ["amount"];
			break;
		}
	}

	// The path's nodes, from where the object is if that is not the first node.
	Vector3[] Legs (Vector3[] nodes)
	{
		if (nodes [0] == from)
			return nodes;
		Vector3[] all = new Vector3[nodes.Length + 1];
		all [0] = from;
		nodes.CopyTo (all, 1);
		return all;
	}

	// 0 at the start, 1 at the end.
	float Ease (float v)
	{
		float u = 1f - v;
		if (!args.Contains ("easetype"))
			return 1f - u * u;
		switch ((EaseType)args ["easetype"]) {
		case EaseType.easeInQuad: return v * v;
		case EaseType.easeInQuart: return v * v * v * v;
		case EaseType.easeInOutQuart: return v < .5f ? 8f * v * v * v * v : 1f - 8f * u * u * u * u;
		case EaseType.easeOutQuint: return 1f - u * u * u * u * u;
		// past the end by up to an eighth, then back
		case EaseType.easeOutBack: return 1f - u * u * (1f - 3f * v);
		default: return v;
		}
	}

	// Three swings that die away, back at the start at the end.
	static float Shake (float v)
	{
		return (1f - v) * Mathf.Sin (v * 6f * Mathf.PI);
	}

	void Put (float e)
	{
		Vector3 value = from + (to - from) * e;
		Transform t = transform;
		switch (kind) {
		case "moveto":
			// a path's legs each take an equal share of the time; "orienttopath" faces the next node
			int i = 0;
			if (path != null) {
				float s = Mathf.Clamp01 (e) * (path.Length - 1);
				i = Mathf.Min ((int)s, path.Length - 2);
				value = Vector3.Lerp (path [i], path [i + 1], s - i);
			}
			if (local)
				t.localPosition = value;
			else
				t.position = value;
			if (path != null && Flag ("orienttopath") && value != path [i + 1])
				t.LookAt (path [i + 1]);
			break;
		case "scaleto":
			t.localScale = value;
			break;
		case "rotateto":
			Quaternion q = Quaternion.Slerp (fromRotation, toRotation, e);
			if (local)
				t.localRotation = q;
			else
				t.rotation = q;
			break;
		case "moveby":
		case "punchposition":
			t.position += t.rotation * (value - done);
			done = value;
			break;
		case "rotateadd":
		case "punchrotation":
			t.localRotation *= Quaternion.Euler (value - done);
			done = value;
			break;
		case "valueto":
			args ["onupdateparams"] = value.x;
			break;
		case "audioto":
			source.volume = value.x;
			source.pitch = value.y;
			break;
		}
	}

	void Call (string callback)
	{
		if (!args.Contains (callback))
			return;
		GameObject target = args.Contains (callback + "target") ? (GameObject)args [callback + "target"] : gameObject;
		target.SendMessage ((string)args [callback], args [callback + "params"], SendMessageOptions.DontRequireReceiver);
	}
}
