// Stands in for the Unity engine's player loop (frames, life cycle, Invoke, coroutines, destruction), with entries for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Invocation { public MonoBehaviour target; public string method; public double due; }

		internal static readonly List<GameObject> objects = new();
		internal static readonly List<MonoBehaviour> behaviours = new();
		internal static readonly List<Coroutine> coroutines = new();
		internal static readonly List<Invocation> invokes = new();
		internal static readonly List<SceneData> scenes = new();
		internal static readonly Dictionary<string, Action> builders = new();
		internal static SceneData ddol = new("DontDestroyOnLoad"), building, active;
		static readonly List<(Object o, double due)> doomed = new();
		static readonly Dictionary<(Type, string, int), (MethodInfo, bool)> methods = new();
		static bool dirty;
		const double Eps = 1e-5;
		internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static event Action Ticked, Resetting;

		// One frame: Starts, Updates, due Invokes, coroutines, Ticked, destruction; then one-frame input is cleared.
		public static void RunFrame()
		{
			// Only Start, Update, Invoke, coroutine and destruction steps run, so no FixedUpdate
			// or LateUpdate is ever called, unlike in Unity's frame.
			Time.Advance();
			for (int i = 0; i < behaviours.Count; i++) {
				var b = behaviours[i];
				if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			}
			for (int i = 0, n = behaviours.Count; i < n; i++) {
				var b = behaviours[i];
				if (b.live && b.started) Call(b, "Update");
			}
			for (int i = 0; i < invokes.Count; i++) {
				var v = invokes[i];
				if ((object)v.target == null || v.due > Time.now + Eps) continue;
				var b = v.target;
				v.target = null;
				if (!b.destroyed && !Call(b, v.method)) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + v.method + " couldn't be called.");
			}
			invokes.RemoveAll(v => (object)v.target == null);
			for (int i = 0, n = coroutines.Count; i < n; i++) {
				var co = coroutines[i];
				if (co.done) continue;
				if (co.owner.destroyed || co.owner.dying) co.Stop();
				else if (co.frame != Time.frameCount && (co.waitFor == null || co.waitFor.done) && Time.now + Eps >= co.resumeAt) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			try { Ticked?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].due <= Time.now + Eps) { var o = doomed[i].o; doomed.RemoveAt(i--); DestroyNow(o); }
			if (dirty) {
				dirty = false;
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
			Input.EndFrame();
		}

		// For tests: objects (no callbacks), scenes, invokes, coroutines, input and time go; builders stay.
		public static void Reset()
		{
			foreach (var g in objects) {
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			foreach (var s in scenes) s.loaded = false;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear();
			ddol = new("DontDestroyOnLoad");
			building = active = null;
			dirty = false;
			Time.Reset();
			Input.ResetState();
			Screen.SetResolution(720, 1280, false);
			Resetting?.Invoke();
		}

		// Makes go's tree an asset: in no scene, without life cycle, not found; Instantiate makes live copies.
		public static GameObject MakePrefab(GameObject go)
		{
			go.asset = true;
			go.sceneData = null;
			Refresh(go, true);
			return go;
		}

		internal static void SendToAll(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy) Call(b, message);
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
			return c;
		}

		internal static List<GameObject> Tree(GameObject go, List<GameObject> list = null)
		{
			list = list ?? new List<GameObject>();
			list.Add(go);
			foreach (var t in go.transform.children) Tree(t.go, list);
			return list;
		}

		internal static IEnumerable<GameObject> Roots(SceneData s)
		{
			return objects.Where(g => !g.destroyed && !g.dying && (object)g.transform.m_Parent == null && g.sceneData == s && s != null);
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (var g in objects) {
				if (g.destroyed || g.dying || !g.activeInHierarchy) continue;
				foreach (var c in g.components)
					if (type.IsInstanceOfType(c) && !c.dying && (!(c is Behaviour b) || b.enabled)) yield return c;
			}
		}

		// Brings each MonoBehaviour of go (and its tree) in line with its activity: Awake, OnEnable or OnDisable.
		internal static void Refresh(GameObject go, bool deep)
		{
			foreach (var g in deep ? Tree(go) : new List<GameObject> { go })
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b) Sync(b);
		}

		internal static void Sync(MonoBehaviour b)
		{
			var go = b.go;
			if (b.dying || go.dying || building != null && go.transform.root.go.sceneData == building) return;
			bool act = go.activeInHierarchy;
			if (act && !b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
				act = go.activeInHierarchy;
			}
			bool want = act && b.enabled && !b.dying;
			if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!act) b.StopAllCoroutines();
		}

		// Calls the named method (found on the most derived type first, any visibility); false when there is none.
		internal static bool Call(MonoBehaviour b, string name, object arg = null, int arity = 0)
		{
			var key = (b.GetType(), name, arity);
			if (!methods.TryGetValue(key, out var found)) {
				MethodInfo mi = null;
				for (var t = b.GetType(); t != null && mi == null; t = t.BaseType)
					mi = t.GetMethods(Declared)
						.Where(x => x.Name == name && !x.ContainsGenericParameters && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length == arity ? 0 : 1).FirstOrDefault();
				methods[key] = found = (mi, mi != null && mi.GetParameters().Length == 1);
			}
			var (m, takesArg) = found;
			if (m == null) return false;
			try {
				var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, takesArg ? new[] { arg } : null, null);
				// Any called message or Invoke target that returns an IEnumerator is started as a
				// coroutine, while Unity does this only for certain messages such as Start.
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		// Runs a coroutine to its next yield; a nested IEnumerator (a CustomYieldInstruction is one) runs inside it.
		internal static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.waitFor = null;
			co.resumeAt = 0;
			while (!co.done) {
				var e = co.stack.Peek();
				try {
					if (!e.MoveNext()) {
						co.stack.Pop();
						if (co.stack.Count == 0) co.Stop();
						continue;
					}
				}
				catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
				var y = e.Current;
				if (y is IEnumerator n) { co.stack.Push(n); continue; }
				if (y is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
				co.waitFor = y as Coroutine;
				return;
			}
			foreach (var w in coroutines.ToArray()) if (w.waitFor == co && !w.done) Step(w);
		}

		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			doomed.Add((o, Time.now + t));
		}

		// OnDisable, then OnDestroy where Awake ran; then the object (and its tree) counts as null.
		internal static void DestroyNow(Object o)
		{
			if (o.dying || o.destroyed) return;
			dirty = true;
			var go = o as GameObject;
			var all = (object)go == null ? new List<Object> { o } : Tree(go).SelectMany(g => g.components.Cast<Object>().Prepend(g)).ToList();
			foreach (var x in all) x.dying = true;
			foreach (var x in all)
				if (x is MonoBehaviour b) { b.StopAllCoroutines(); if (b.live) { b.live = false; Call(b, "OnDisable"); } }
			foreach (var x in all) if (x is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			if ((object)go != null) go.transform.m_Parent?.children.Remove(go.transform);
			else if (o is Component c) c.go.components.Remove(c);
			foreach (var x in all) x.destroyed = true;
		}

		internal static void Load(string name, Action build, LoadSceneMode mode)
		{
			// The scene is built, and with Single every other loaded scene is destroyed, within
			// this call, while Unity's LoadScene finishes only in the next frame.
			if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s);
			var sd = new SceneData(name);
			scenes.Add(sd);
			if (mode == LoadSceneMode.Single || active == null) active = sd;
			var outer = building;
			building = sd;
			try { build(); }
			finally { building = outer; }
			foreach (var g in Roots(sd).ToArray()) Refresh(g, true);
		}

		internal static void Unload(SceneData s)
		{
			s.loaded = false;
			scenes.Remove(s);
			if (active == s) active = scenes.FirstOrDefault();
			foreach (var g in Roots(s).ToArray()) DestroyNow(g);
		}
	}
}
