/*
 * Builds GameObject trees for the scene builders. Roots start inactive, and children are parented
 * without moving. Fill gives every still-null public component or GameObject field of a component
 * its own new child, so builders set the fields that need a particular object first and let Fill
 * create the rest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	public static GameObject Root(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The root starts inactive so that the added components' Awake and OnEnable wait until the
		// builder has wired their fields and activates it.
		go.SetActive(false);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	public static GameObject Child(Component parent, string name, params Type[] components)
	{
		return Child(parent.gameObject, name, components);
	}

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the child's local position at zero under its parent.
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return (T)Item(parent, name, typeof(T));
	}

	static object Item(GameObject parent, string name, Type t)
	{
		GameObject go = Child(parent, name);
		if (t == typeof(GameObject))
		{
			return go;
		}
		// Every GameObject already has a transform, so Transform types get that one returned
		// rather than a new one added.
		return typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
	}

	public static T Fill<T>(T c, int items = 3) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// Fields that are already set, and value-type fields, which are never null, are left
			// as they are.
			if (f.GetValue(c) != null)
			{
				continue;
			}
			if (Fillable(t))
			{
				f.SetValue(c, Item(c.gameObject, f.Name, t));
			}
			else if (t.IsArray && Fillable(t.GetElementType()))
			{
				// With the default of 3, a field named "Star" gets children "Star0", "Star1" and
				// "Star2".
				Array a = Array.CreateInstance(t.GetElementType(), items);
				for (int i = 0; i < items; i++)
				{
					a.SetValue(Item(c.gameObject, f.Name + i, t.GetElementType()), i);
				}
				f.SetValue(c, a);
			}
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				f.SetValue(c, Activator.CreateInstance(t));
			}
		}
		return c;
	}

	static bool Fillable(Type t)
	{
		// Abstract components are skipped because they cannot be added.
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
	}

	public static Button Button(GameObject parent, string name, UnityAction onClick)
	{
		Button b = Add<Button>(parent, name);
		b.onClick.AddListener(onClick);
		return b;
	}

	public static Text Text(GameObject parent, string name, string text = "")
	{
		Text t = Add<Text>(parent, name);
		t.text = text;
		return t;
	}

	public static GameObject Prefab(GameObject go)
	{
		EngineHost.MakePrefab(go);
		return go;
	}
}
