using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Pieces the scene files build from.
	/// </summary>
	public static class SceneParts
	{
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		public static T Find<T>(GameObject holder) where T : Component
		{
			return holder.GetComponentsInChildren<T>(true).FirstOrDefault();
		}

		public static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return field;
		}

		/// <summary>
		/// The field of that name on the object's type or a base type (private ones included), or null.
		/// </summary>
		public static FieldInfo FindField(object target, string name)
		{
			return Fields(target.GetType()).FirstOrDefault(f => f.Name == name);
		}

		static FieldInfo Field(object target, string name)
		{
			FieldInfo field = FindField(target, name);
			if (field == null)
				throw new MissingFieldException(target.GetType().Name, name);
			return field;
		}

		/// <summary>
		/// Sets a serialized field, private ones of base classes included.
		/// </summary>
		public static void Set(object target, string name, object value)
		{
			Field(target, name).SetValue(target, value);
		}

		public static object Get(object target, string name)
		{
			return Field(target, name).GetValue(target);
		}

		public static ColorToggle Toggle<TWidget>(GameObject parent, string name) where TWidget : UIWidget
		{
			GameObject go = Child(parent, name);
			go.AddComponent<TWidget>();
			ColorToggle toggle = go.AddComponent<ColorToggle>();
			SceneFiller.Set(toggle, "normalColor", Color.white);
			SceneFiller.Set(toggle, "activeColor", Color.green);
			return toggle;
		}

		public static TweensPlayer ColorTween(GameObject owner, string name)
		{
			GameObject go = Child(owner, name);
			TweensPlayer player = go.AddComponent<TweensPlayer>();
			ColorTweening color = go.AddComponent<ColorTweening>();
			UIWidget widget = owner.GetComponent<UIWidget>() ?? go.AddComponent<UIWidget>();
			SceneFiller.Set(color, "target", widget);
			return player;
		}

		/// <summary>
		/// Each unset field holding a game component gets an object of its own (a slot's counter bar and selector are
		/// not its neighbour's); the scene filler fills the rest from fillDepth.
		/// </summary>
		public static void Own(SceneFiller filler, Component component, int depth, int fillDepth)
		{
			for (Type type = component.GetType(); type != null && type.Assembly == typeof(GameManager).Assembly; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type fieldType = field.FieldType;
					if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
						continue;
					if (!typeof(Component).IsAssignableFrom(fieldType) || fieldType.IsAbstract || fieldType.Assembly != typeof(GameManager).Assembly || depth >= 3)
						continue;
					object value = field.GetValue(component);
					if (value != null && (UnityEngine.Object)value != null)
						continue;
					Component part = SceneFiller.Add(Child(component.gameObject, field.Name), fieldType);
					field.SetValue(component, part);
					Own(filler, part, depth + 1, fillDepth);
				}
			}
			filler.Fill(component, fillDepth);
		}
	}
}
