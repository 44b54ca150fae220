// Stand-in for Unity's engine (UnityEngine): Transform, the hierarchy and local/world placement.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;
		Quaternion m_rot = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation { get => m_rot; set => m_rot = value.Normalized(); }

		public Transform parent { get => m_parent; set => SetParent(value, true); }
		public Transform root => m_parent == null ? this : m_parent.root;
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
			set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_parent == null ? m_rot : m_parent.rotation * m_rot;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + m_rot * Vector3.Scale(localScale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(m_rot) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		internal void Detach() { m_parent?.children.Remove(this); m_parent = null; }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (object)p == m_parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			m_parent?.children.Remove(this);
			m_parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (before != gameObject.activeInHierarchy) World.Propagate(gameObject, !before);
		}

		public void Translate(Vector3 t) => position += rotation * t;
		public void Rotate(Vector3 euler) => localRotation = m_rot * Quaternion.Euler(euler);
	}
}
