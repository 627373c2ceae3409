// Engine stand-in: the Unity 4 enums the scripts and stand-ins use, with Unity's numeric values.
namespace UnityEngine
{
	public enum KeyCode
	{
		/// <summary>
		/// Only a few of Unity's keys.
		/// </summary>
		None = 0, Escape = 27, A = 97, B = 98, I = 105, K = 107, L = 108, M = 109, N = 110, P = 112, R = 114, Mouse0 = 323
	}
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }
	public enum TextClipping { Overflow = 0, Clip = 1 }
	public enum RuntimePlatform { WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, Android = 11 }
	public enum ForceMode { Force = 0, Impulse = 1 }
}
