// Stand-in for the ObjectPool extensions: Spawn reuses recycled copies of a prefab, Recycle puts a copy back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

	static ObjectPool() { EngineHost.Resetting += () => { prefabOf.Clear(); recycled.Clear(); }; }

	public static GameObject Spawn(this GameObject prefab, Transform parent = null)
	{
		foreach (var dead in prefabOf.Keys.Where(o => o == null || prefabOf[o] == null).ToList()) prefabOf.Remove(dead);
		List<GameObject> free;
		GameObject obj = null;
		if (recycled.TryGetValue(prefab, out free)) {
			free.RemoveAll(o => o == null);
			if (free.Count > 0) { obj = free[free.Count - 1]; free.RemoveAt(free.Count - 1); }
		}
		if (obj == null) {
			obj = Object.Instantiate(prefab);
			// Every copy made here is tracked for reuse; the library pools only prefabs given to
			// CreatePool, and recycling any other object destroys it.
			prefabOf[obj] = prefab;
		}
		obj.transform.SetParent(parent, false);
		obj.SetActive(true);
		return obj;
	}

	// Objects the pool did not make are only deactivated.
	public static void Recycle(this GameObject obj)
	{
		obj.SetActive(false);
		GameObject prefab;
		if (!prefabOf.TryGetValue(obj, out prefab)) return;
		List<GameObject> free;
		if (!recycled.TryGetValue(prefab, out free)) recycled[prefab] = free = new List<GameObject>();
		if (!free.Contains(obj)) free.Add(obj);
	}

	public static void Recycle(this Component component) { component.gameObject.Recycle(); }
}
