// Stands in for the Unity engine's Transform and RectTransform (no rotation: positions and scales only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public Transform root {
			get { var t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; }
		}

		public Vector3 lossyScale {
			get { return (object)m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return (object)m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		/// <summary>
		/// Without rotation, a point maps by position plus per-axis lossyScale; Unity's
		/// TransformPoint also applies rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(p - position, lossyScale); }
		public void Translate(Vector3 translation) { position += translation; }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			var scene = root.go.sceneData;
			if ((object)m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = p;
			if ((object)p != null) p.children.Add(this);
			else go.sceneData = scene;
			if (worldPositionStays) {
				position = pos;
				localScale = (object)p == null ? scale : Div(scale, p.lossyScale);
			}
			EngineHost.Refresh(go, true);
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/')) {
				t = t.children.Find(c => c.go.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}

		public void SetAsFirstSibling() { if ((object)m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Insert(0, this); } }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}
	}

	// No layout: rect is sizeDelta around the pivot.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Rect rect {
			get { var s = sizeDelta; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); }
		}
	}
}
