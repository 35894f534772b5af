// Stands in for the Unity engine's Object: names, null once destroyed, Destroy, Find and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool destroyed, dying;

		public string name {
			get { return this is Component c && (object)c.go != null ? c.go.m_Name : m_Name; }
			set { if (this is Component c && (object)c.go != null) c.go.m_Name = value; else m_Name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = (object)x == null || x.destroyed, yn = (object)y == null || y.destroyed;
			return xn || yn ? xn && yn : (object)x == (object)y;
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f) { EngineHost.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.go;
			if (go != null) go.transform.root.go.sceneData = EngineHost.ddol;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return EngineHost.Live(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.Live(typeof(T)).Cast<T>().ToArray(); }

		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		// New components get the original's serialized fields; references into the tree point into the copy.
		static Object Clone(Object original, Transform parent)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			// Objects outside a GameObject tree, such as a ScriptableObject, get a shallow copy
			// here, so their arrays and lists stay shared with the original; Unity copies their
			// serialized fields instead.
			if ((object)src == null) { var o = (Object)original.MemberwiseClone(); o.destroyed = o.dying = false; return o; }
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var comps = new List<Component>();
			var root = CloneTree(src, map, comps);
			root.name = src.name + "(Clone)";
			foreach (var c in comps) {
				CopyFields(c, map[c], map, 0);
				if (c is Behaviour b) ((Behaviour)map[c]).m_Enabled = b.m_Enabled;
			}
			if ((object)parent != null) { root.transform.m_Parent = parent; parent.children.Add(root.transform); }
			else root.sceneData = EngineHost.building ?? EngineHost.active ?? EngineHost.ddol;
			EngineHost.Refresh(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map, List<Component> comps)
		{
			var n = new GameObject(g.name) { active = g.active };
			RectTransform a = (RectTransform)g.transform, b = (RectTransform)n.transform;
			map[g] = n; map[a] = b;
			b.localPosition = a.localPosition; b.localScale = a.localScale;
			b.sizeDelta = a.sizeDelta; b.pivot = a.pivot;
			foreach (var c in g.components)
				if (!(c is Transform)) { map[c] = EngineHost.Attach(n, (Component)Activator.CreateInstance(c.GetType(), true)); comps.Add(c); }
			foreach (var ch in a.children) {
				var t = CloneTree(ch.go, map, comps).transform;
				t.m_Parent = b; b.children.Add(t);
			}
			return n;
		}

		// As Unity serializes: public or [SerializeField] fields, not readonly or [NonSerialized].
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
		static readonly object skip = new object();

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(EngineHost.Declared))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Fields(from.GetType())) {
				var v = Copy(f.GetValue(from), map, depth);
				if (v != skip) f.SetValue(to, v);
			}
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			if (v is Delegate) return skip;
			var t = v.GetType();
			if (v is Array a) {
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), map, depth); if (x != skip) n.SetValue(x, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var x = Copy(e, map, depth); n.Add(x == skip ? null : x); }
				return n;
			}
			// Plain [Serializable] classes of the game are copied by value, as Unity does.
			if (depth < 7 && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly) {
				var n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return skip;
		}
	}
}
