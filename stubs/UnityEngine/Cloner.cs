// Stand-in for the Unity engine (Object.Instantiate): copies objects with their components, serialized fields and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.m_GameObject;
			if (go == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(go, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform)) CopySerialized(src, pair.Value, map);
			}
			copy.name = go.name + "(Clone)";

			Transform t = copy.m_Transform;
			if (placed)
			{
				if (parent != null) t.SetParentRaw(parent);
				t.position = position;
				t.rotation = rotation;
			}
			else
			{
				if (go.m_Transform.m_Parent != null && !go.m_IsAsset)
				{
					t.m_LocalPosition = go.m_Transform.position;
					t.m_LocalRotation = go.m_Transform.rotation;
				}
				if (parent != null) t.SetParentRaw(parent);
			}
			GoLive(copy);
			return comp != null ? map[comp] : copy;
		}

		internal static Object CloneUnder(Object original, Transform parent, bool worldSpace)
		{
			if (parent == null) return Clone(original, null, false, Vector3.zero, Quaternion.identity);
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.m_GameObject;
			if (go == null) return CloneAsset(original);
			if (worldSpace) return Clone(original, parent, true, go.m_Transform.position, go.m_Transform.rotation);
			Object result = Clone(original, null, false, Vector3.zero, Quaternion.identity);
			GameObject copy = result as GameObject ?? ((Component)result).m_GameObject;
			copy.m_Transform.m_LocalPosition = go.m_Transform.m_LocalPosition;
			copy.m_Transform.m_LocalRotation = go.m_Transform.m_LocalRotation;
			copy.m_Transform.SetParent(parent, false);
			return result;
		}

		// Registers the copied objects in the scene and runs Awake/OnEnable where active.
		static void GoLive(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject g in all) Lifecycle.RegisterClone(g);
			foreach (GameObject g in all)
			{
				if (!g.activeInHierarchy || g.m_Destroyed) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && g.activeInHierarchy) Lifecycle.Activate(mb);
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, list);
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.m_IsAsset = false;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			Transform st = src.m_Transform;
			Transform dt = dst.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = Lifecycle.CreateComponent(dst, c.GetType());
				Behaviour sb = c as Behaviour;
				if (sb != null) ((Behaviour)n).SetEnabledSilently(sb.enabled);
				dst.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CopyHierarchy(child.m_GameObject, map);
				cc.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cc.m_Transform);
			}
			return dst;
		}

		static Object CloneAsset(Object original)
		{
			Object copy;
			if (original is ScriptableObject) copy = ScriptableObject.CreateInstance(original.GetType());
			else copy = (Object)Activator.CreateInstance(original.GetType(), true);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			CopySerialized(original, copy, map);
			ICloneState state = original as ICloneState;
			if (state != null) state.CopyStateTo(copy);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Copies the fields the engine would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
		internal static void CopySerialized(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object value = f.GetValue(src);
				f.SetValue(dst, CopyValue(value, f.FieldType, map, 0));
			}
			ICloneState state = src as ICloneState;
			if (state != null && src is Component) state.CopyStateTo(dst);
		}

		static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				FieldInfo[] found;
				if (s_Fields.TryGetValue(type, out found)) return found;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(FieldFlags))
					{
#pragma warning disable SYSLIB0050
						bool nonSerialized = (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
						if (f.IsStatic || f.IsInitOnly || f.IsLiteral || nonSerialized) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
						if (!IsSerializableType(f.FieldType)) continue;
						list.Add(f);
					}
				}
				found = list.ToArray();
				s_Fields[type] = found;
				return found;
			}
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && t.Assembly != typeof(object).Assembly;
		}

		static bool IsElementSerializable(Type t)
		{
			if (t.IsArray) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
			return IsSerializableType(t);
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(decimal)) return value;
			if (type == typeof(string)) return value ?? string.Empty;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = value as Object;
				if (ReferenceEquals(o, null)) return null;
				Object mapped;
				if (map.TryGetValue(o, out mapped)) return mapped;
				return o;
			}
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				Array src = value as Array;
				if (src == null) return Array.CreateInstance(et, 0);
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), et, map, depth + 1), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(type);
				IList src = value as IList;
				if (src != null)
				{
					foreach (object item in src) dst.Add(CopyValue(item, et, map, depth + 1));
				}
				return dst;
			}
			if (type.IsValueType)
			{
				if (value == null) return Activator.CreateInstance(type);
				if (type.Namespace == "UnityEngine" && SerializedFields(type).Length == 0) return value;
				object boxed = Activator.CreateInstance(type);
				CopySerialized(value, boxed, map);
				return boxed;
			}
			// [Serializable] plain class: copied by value, never null (within the depth limit).
			Type actual = type;
			// Past seven nested levels, the original object is shared rather than copied. Unity's
			// serializer goes ten levels deep before it stops.
			if (depth >= MaxDepth) return value == null ? null : value;
			object copy;
			try
			{
				copy = Activator.CreateInstance(actual, true);
			}
			catch (MissingMethodException)
			{
				return value;
			}
			if (value != null)
			{
				foreach (FieldInfo f in SerializedFields(actual))
				{
					f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
				}
			}
			return copy;
		}
	}

	// Engine stand-in components whose runtime state is copied by Instantiate beyond their serialized fields.
	internal interface ICloneState
	{
		void CopyStateTo(object target);
	}
}
