// Stand-in for Unity's engine: Instantiate's deep copy of an object, its children and its
// components' serialized fields (public or [SerializeField]); references into the copied
// hierarchy are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material material)
				return new Material(material) { name = material.name + "(Clone)" };
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Any other Object, such as a ScriptableObject, comes back itself rather than as a
			// copy, whereas Unity's Instantiate copies any Object.
			if (source == null)
				return original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			foreach (Transform t in copy.transform.SelfAndDescendants().ToList())
				foreach (Component c in t.gameObject.components.ToArray())
					PlayerLoop.Added(c);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf)
				go.SetActive(false);
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed)
					CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f))
						continue;
					f.SetValue(target, Copy(f.GetValue(source), map));
				}
			if (source is Behaviour b)
				((Behaviour)target).enabled = b.enabled;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.FieldType.IsPointer)
				return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>))
				return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array a:
					var array = (Array)a.Clone();
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Copy(array.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						newList.Add(Copy(item, map));
					return newList;
			}
			Type type = value.GetType();
			if (type.IsClass && type != typeof(string) && type.IsSerializable)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// A struct comes back as it is, so an Object it holds still points at the original
			// hierarchy, whereas Unity's Instantiate also points references inside serialized
			// structs at the copies.
			return value;
		}
	}
}
