/*
 * Creates child GameObjects under a parent and searches a hierarchy for components. Searches are
 * depth-first in child order: each child is checked before its own descendants, and those before
 * the next sibling. FindChild therefore returns the first match in that order, and FindChildren
 * returns every match in it. The parent itself is never checked, while FindParent walks upward
 * from the direct parent and skips the starting transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EnergyBarToolkit
{
	public class MadTransform
	{
		public static T CreateChild<T>(Transform parent, string name) where T : Component
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.parent = parent;
			return gameObject.AddComponent<T>();
		}

		public static T CreateChild<T>(Transform parent, string name, T template) where T : Component
		{
			// The template's whole GameObject is cloned, and the matching component is then
			// fetched from the clone.
			GameObject go = MadTransform.CreateChild(parent, name, template.gameObject);
			return go.GetComponent<T>();
		}

		public static GameObject CreateChild(Transform parent, string name, GameObject template)
		{
			// Instantiate gives the clone a "(Clone)" suffix, which the rename below replaces.
			GameObject gameObject = Object.Instantiate<GameObject>(template);
			gameObject.transform.parent = parent;
			gameObject.name = name;
			return gameObject;
		}

		public static T FindChild<T>(Transform parent) where T : Component
		{
			return MadTransform.FindChild<T>(parent, (T t) => true);
		}

		public static T FindChild<T>(Transform parent, MadTransform.Predicate<T> predicate) where T : Component
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				T component = child.GetComponent<T>();
				if (component != null && predicate(component))
				{
					return component;
				}
				T t = MadTransform.FindChild<T>(child, predicate);
				if (t != null)
				{
					return t;
				}
			}
			// Null when no descendant has a matching component, including when the parent has no
			// children.
			return null;
		}

		public static List<T> FindChildren<T>(Transform parent) where T : Component
		{
			return MadTransform.FindChildren<T>(parent, (T t) => true);
		}

		public static List<T> FindChildren<T>(Transform parent, MadTransform.Predicate<T> predicate) where T : Component
		{
			List<T> list = new List<T>();
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				T component = child.GetComponent<T>();
				if (component != null && predicate(component))
				{
					list.Add(component);
				}
				list.AddRange(MadTransform.FindChildren<T>(child, predicate));
			}
			return list;
		}

		public static T FindParent<T>(Transform t) where T : Component
		{
			for (Transform transform = t.parent; transform != null; transform = transform.parent)
			{
				T component = transform.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}

		public delegate bool Predicate<T>(T t);
	}
}
