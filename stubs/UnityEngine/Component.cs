// Engine stand-in: Unity's Component, Behaviour and MonoBehaviour (life cycle messages, coroutines).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && mb.awoken && !destroyed && m_GameObject.activeInHierarchy) Engine.Live(mb, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("StartCoroutine: " + GetType().Name + " has no coroutine " + methodName); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null), methodName);
		}
		internal Coroutine StartCoroutine(IEnumerator routine, string method)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: " + name + " is inactive, nothing started");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine, method = method };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopCoroutine(string methodName) { Engine.Stop(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Engine.Stop(this, c => true); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame, fixedStep;
		internal float until;
		internal bool done;
		internal Coroutine() { }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
