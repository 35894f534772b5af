// Stands in for the Unity engine's GameObject: components, activation, scene and Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new();
		internal bool active = true, asset;
		internal SceneData sceneData;

		public GameObject(string name)
		{
			this.name = name;
			sceneData = EngineHost.building ?? EngineHost.ddol;
			// Every object here starts with a RectTransform; in Unity, new GameObject(name) gets a
			// plain Transform.
			EngineHost.Attach(this, new RectTransform());
			EngineHost.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public Scene scene { get { return new Scene(transform.root.go.sceneData); } }

		public bool activeInHierarchy {
			get {
				for (var t = transform; ; t = t.m_Parent) {
					if (!t.go.active) return false;
					if ((object)t.m_Parent == null) return !t.go.asset;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			EngineHost.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
			var c = EngineHost.Attach(this, (Component)Activator.CreateInstance(componentType, true));
			EngineHost.Refresh(this, false);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			foreach (var g in EngineHost.Tree(this))
				if (includeInactive || g.activeInHierarchy)
					foreach (var c in g.components) if (c is T t) return t;
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) found |= EngineHost.Call(b, methodName, value, value == null ? 0 : 1);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object by name, or by the end of its path ("a/b"; "/a/b" from a root).
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.TrimStart('/').Split('/');
			foreach (var g in EngineHost.objects) {
				if (g.destroyed || g.dying || !g.activeInHierarchy) continue;
				var t = g.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && (object)t != null && t.go.name == parts[i]; i--) t = t.m_Parent;
				if (i < 0 && (!rooted || (object)t == null)) return g;
			}
			return null;
		}
	}
}
