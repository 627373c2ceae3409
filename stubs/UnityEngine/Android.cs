// Engine stand-in: Unity's Android bridge. There is no device: every call is recorded in Host.androidCalls and
// answers the value Set on the same object (or class, for statics), else a new handle for objects, else default.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>();
		Dictionary<string, object> fields = new Dictionary<string, object>();
		internal string className;
		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Record("<init>", args ?? new object[0]); }

		void Record(string member, object[] args)
		{
			Host.androidCalls.Add(className + "." + member + (args == null ? "" : "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")"));
		}
		static Dictionary<string, object> Statics(string c) { Dictionary<string, object> d; if (!statics.TryGetValue(c, out d)) statics[c] = d = new Dictionary<string, object>(); return d; }
		internal static void Reset() { statics.Clear(); }
		T Answer<T>(Dictionary<string, object> store, string member)
		{
			object v;
			if (store.TryGetValue(member, out v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { className = className + "." + member };
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); }
		/// <summary>
		/// Unlike Unity, where this invokes the Java method through JNI, no Java runs here: the
		/// call is recorded and answers whatever Set stored under that name.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); return Answer<T>(fields, methodName); }
		public void CallStatic(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); }
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); return Answer<T>(Statics(className), methodName); }
		public T Get<T>(string fieldName) { Record("get " + fieldName, null); return Answer<T>(fields, fieldName); }
		public void Set<T>(string fieldName, T val) { Record("set " + fieldName, new object[] { val }); fields[fieldName] = val; }
		public T GetStatic<T>(string fieldName) { Record("get " + fieldName, null); return Answer<T>(Statics(className), fieldName); }
		public void SetStatic<T>(string fieldName, T val) { Record("set " + fieldName, new object[] { val }); Statics(className)[fieldName] = val; }
		/// <summary>
		/// Dispose frees nothing in this stub, unlike Unity, which releases the Java object
		/// reference.
		/// </summary>
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
