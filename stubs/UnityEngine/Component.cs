// Stands in for the Unity engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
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
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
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

		public void CancelInvoke() { CancelInvoke(null); }

		public void CancelInvoke(string methodName)
		{
			foreach (var v in EngineHost.invokes) if ((object)v.target == this && (methodName == null || v.method == methodName)) v.target = null;
		}

		public bool IsInvoking() { return IsInvoking(null); }

		public bool IsInvoking(string methodName)
		{
			return EngineHost.invokes.Exists(v => (object)v.target == this && (methodName == null || v.method == methodName));
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
