// Engine stand-in: Unity's script attributes the code uses.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, this drops the menu name.
	/// </summary>
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
