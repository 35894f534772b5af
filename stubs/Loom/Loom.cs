// Stand-in for Loom: runs actions queued from any thread on the main thread, in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
	static Loom instance;
	static readonly List<Action> queue = new List<Action>();

	static Loom() { EngineHost.Resetting += () => { lock (queue) queue.Clear(); instance = null; }; }

	public static Loom Instance {
		get {
			if (instance == null) {
				var go = new GameObject("Loom");
				instance = go.AddComponent<Loom>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	public void CheckInitial() { }

	public void QueueOnMainThread(Action action) { lock (queue) queue.Add(action); }

	void Update()
	{
		Action[] run;
		lock (queue) { run = queue.ToArray(); queue.Clear(); }
		foreach (var a in run) a();
	}
}
