// The start's scene building: objects with the project's real components, the named children their
// code looks up, and the inspector references their code reads. Nothing is drawn; art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
	/// <summary>A scene root, built inactive: its scripts wake in Activate, once every reference is set.</summary>
	public static GameObject Root(string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>A prefab (an asset outside the scene) that Instantiate copies.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = GameObject.CreateAsset(name);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>The object at path under parent ("a/b/c"), made where missing, with the components added.</summary>
	public static GameObject Child(GameObject parent, string path, params Type[] components)
	{
		Transform current = parent.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = current.Find(part);
			if (next == null)
			{
				var go = new GameObject(part);
				go.transform.SetParent(current, false);
				next = go.transform;
			}
			current = next;
		}
		foreach (Type t in components)
			if (current.GetComponent(t) == null)
				current.gameObject.AddComponent(t);
		return current.gameObject;
	}

	/// <summary>A button at path under parent: a collider that takes touches, and the components added.</summary>
	public static GameObject Button(GameObject parent, string path, params Type[] components)
	{
		return Child(parent, path, components.Prepend(typeof(BoxCollider)).ToArray());
	}

	/// <summary>
	/// Sets each inspector reference still empty on the scripts under root: a GameObject, Transform or
	/// widget field gets the child named like the field (made where missing, with the widget on it).
	/// Prefab fields (named pre...) and fields hidden from the inspector are left to the scene's own
	/// builder.
	/// </summary>
	public static void Wire(GameObject root)
	{
		foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
			foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(mb) != null && !f.GetValue(mb).Equals(null) || f.Name.StartsWith("pre") || f.GetCustomAttribute<HideInInspector>() != null)
					continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(mb, Child(mb.gameObject, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || f.FieldType.Namespace == null && f.FieldType.Name.StartsWith("UI"))
				{
					GameObject child = Child(mb.gameObject, f.Name);
					f.SetValue(mb, f.FieldType == typeof(Transform) ? child.transform : child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType));
				}
			}
	}

	/// <summary>Wakes the scene's roots, as a scene's objects wake when it loads.</summary>
	public static void Activate(params GameObject[] roots)
	{
		foreach (GameObject root in roots)
			Wire(root);
		foreach (GameObject root in roots)
			root.SetActive(true);
	}
}
