// Engine stand-in: Unity's Transform (hierarchy and local/world position, rotation, scale; no rendering).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Transform.lossyScale is internal in this stub, not public as in Unity. Its value is the
	/// plain product of local scales up the parent chain, which leaves out the skew Unity's value
	/// picks up under rotated parents with non-uniform scale.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if ((object)value == (object)m_Parent) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				Link(value);
				position = pos;
				rotation = rot;
				Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
				if (was != gameObject.activeInHierarchy) Engine.Activate(gameObject, !was);
			}
		}
		internal void Link(Transform p)
		{
			if ((object)m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = p;
			if ((object)p != null) p.children.Add(this);
		}
		public Transform root { get { return (object)m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if ((object)(t = next) == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)m_Parent != null) position = m_Parent.InverseTransformPoint(position);
			Vector3 p = Quaternion.Inverse(m_LocalRotation) * (position - m_LocalPosition), s = m_LocalScale;
			return new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}
}
