// Host side of the engine stand-in for the 3D world, not part of Unity's API: the animation clips and sound clips
// the scene's assets would hold, the sounds played, and the frame's navigation, animation and audio steps.
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
	public static partial class Host
	{
		public static List<string> sounds = new List<string>();

		// Clip clipName, length seconds long, known to every Animation (one Animation only: animation.AddClip(clip, name)).
		// Each event calls its method by SendMessage's rules on the Animation's GameObject when the clip passes its time;
		// events with a parameter (e.g. attackTarget's direction): clip.AddEvent(new AnimationEvent {...}); loops: clip.wrapMode.
		public static AnimationClip RegisterClip(string clipName, float length, params (float time, string method)[] events)
		{
			AnimationClip clip = new AnimationClip { name = clipName, length = length };
			foreach ((float time, string method) e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.method });
			Animation.shared[clipName] = clip;
			return clip;
		}
		// A sound clip that plays for length seconds (register it under its Resources path with RegisterAsset if loaded by path).
		public static AudioClip Sound(string name, float length) { return new AudioClip { name = name, length = length }; }

		static void StepWorld()
		{
			NavMeshAgent.StepAll(Time.deltaTime);
			Animation.StepAll(Time.deltaTime);
			AudioSource.StepAll(frameTime);
		}
		static void ResetWorld() { sounds.Clear(); Animation.shared.Clear(); Physics.Reset(); }
	}
}
