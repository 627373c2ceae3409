// Engine stand-in: Unity's AudioSource (no sound): a source plays its clip for the clip's length over its pitch,
// or until stopped when it loops; every clip played is recorded in UnityHost.Host.sounds.
using System;
using UnityHost;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		[NonSerialized] float left;
		[NonSerialized] bool playing, awake;
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			playing = true;
			left = clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			Host.sounds.Add(clip.name);
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Host.sounds.Add(clip.name); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Host.sounds.Add(clip.name); }

		// Real time passes for sound, paused game or not (run by the host each frame); a source starts its clip
		// when it comes alive if playOnAwake, and stops when disabled.
		internal void Step(float dt)
		{
			if (!enabled || !gameObject.activeInHierarchy) { playing = awake = false; return; }
			if (!awake) { awake = true; if (playOnAwake && !playing) Play(); }
			if (!playing || loop) return;
			left -= dt;
			if (left <= 0f) playing = false;
		}
		internal static void StepAll(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (AudioSource a in go.GetComponents<AudioSource>()) if (!a.destroyed) a.Step(dt);
		}
	}
}
