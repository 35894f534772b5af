// Stands in for the Unity engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) EngineHost.Sync(b); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// awoken: Awake called; live: OnEnable called and no OnDisable since; started: Start called.
		internal bool awoken, live, started;
		internal List<Coroutine> coroutines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			(coroutines ??= new()).Add(co);
			EngineHost.coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			if (coroutines != null) foreach (var co in coroutines.ToArray()) co.Stop();
		}

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, due = Time.now + time }); }

		public static void print(object message) { Debug.Log(message); }
	}
}
