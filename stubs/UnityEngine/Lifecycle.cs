// Stand-in for the Unity engine (the engine's object lifecycle): scene registry, Awake/OnEnable/OnDisable/OnDestroy, destroy queue, script messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		[ThreadStatic]
		internal static GameObject s_Constructing;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly HashSet<GameObject> s_DontDestroy = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();

		// ---- Registry ----

		internal static void RegisterGameObject(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
			}
		}

		internal static MonoBehaviour[] BehavioursSnapshot()
		{
			return s_Behaviours.ToArray();
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			bool wantGameObject = type == typeof(GameObject) || type == typeof(Object);
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (wantGameObject) yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					yield return c;
				}
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Live = false;
					s_Behaviours.Remove(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				MakeAsset(child.m_GameObject);
			}
		}

		internal static void Compact()
		{
			s_Objects.RemoveAll(go => go.m_Destroyed || go.m_IsAsset);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed || !mb.m_Live);
		}

		// ---- Components ----

		internal static Component CreateComponent(GameObject go, Type type)
		{
			GameObject saved = s_Constructing;
			s_Constructing = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_GameObject = go;
				return c;
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				s_Constructing = saved;
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) throw new ArgumentNullException("componentType");
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent asking for invalid type " + type.FullName);
				return null;
			}
			if (type == typeof(Transform)) return go.m_Transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && go.GetComponent(t) == null) AddComponent(go, t);
				}
			}
			Component c = CreateComponent(go, type);
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_IsAsset)
			{
				mb.m_Live = true;
				s_Behaviours.Add(mb);
				if (go.activeInHierarchy) Activate(mb);
			}
			return c;
		}

		internal static void RegisterClone(GameObject go)
		{
			s_Objects.Add(go);
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Live = true;
					s_Behaviours.Add(mb);
				}
			}
		}

		// Awake (once) then OnEnable when enabled; the object is active in hierarchy.
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.Awake != null)
				{
					object r = Messages.Invoke(mb, table.Awake, null);
					IEnumerator e = r as IEnumerator;
					// Unity does not run an Awake that returns IEnumerator as a coroutine. This
					// stub does: it starts the returned enumerator with Coroutines.Start, as long
					// as Awake did not destroy the script.
					if (e != null && !mb.m_Destroyed) Coroutines.Start(mb, e, null);
				}
			}
			if (!mb.m_Destroyed && mb.enabled && !mb.m_EnabledState && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_EnabledState = true;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnEnable != null) Messages.Invoke(mb, table.OnEnable, null);
			}
		}

		internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
		{
			if (mb.m_EnabledState)
			{
				mb.m_EnabledState = false;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnDisable != null) Messages.Invoke(mb, table.OnDisable, null);
			}
			if (stopCoroutines) Coroutines.StopAll(mb);
		}

		internal static void BehaviourEnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Live || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.enabled) Activate(mb);
			else Deactivate(mb, false);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.m_IsAsset) return;
			// Objects whose activeInHierarchy follows this one: itself and children that are activeSelf.
			List<GameObject> affected = new List<GameObject>();
			CollectActiveSubtree(go, affected);
			foreach (GameObject g in affected)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed || !mb.m_Live) continue;
					if (active)
					{
						if (g.activeInHierarchy) Activate(mb);
					}
					else
					{
						Deactivate(mb, true);
					}
				}
			}
		}

		static void CollectActiveSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf) CollectActiveSubtree(child.m_GameObject, list);
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}

		// Destroys what is due; called at the end of each frame.
		internal static void ProcessDestroyQueue()
		{
			if (s_DestroyQueue.Count == 0) return;
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
			{
				if (s_DestroyQueue[i].Value <= now + 1E-05f)
				{
					due.Add(s_DestroyQueue[i]);
					s_DestroyQueue.RemoveAt(i);
				}
			}
			due.Reverse();
			foreach (KeyValuePair<Object, float> item in due)
			{
				DestroyNow(item.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Retire(mb);
				c.m_Destroyed = true;
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
				return;
			}
			ScriptableObject so = obj as ScriptableObject;
			if (so != null) so.SendDestroyMessages();
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectSubtree(go, all);
			// OnDisable for what was enabled, then OnDestroy for what was awake.
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed) Retire(mb);
				}
			}
			Transform t = go.m_Transform;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
			}
			s_DontDestroy.Remove(go);
		}

		static void Retire(MonoBehaviour mb)
		{
			if (mb.m_Live) Deactivate(mb, true);
			Invokes.Cancel(mb, null);
			if (mb.m_Live && mb.m_Awoken)
			{
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnDestroy != null) Messages.Invoke(mb, table.OnDestroy, null);
			}
			Coroutines.StopAll(mb);
			mb.m_Destroyed = true;
		}

		static void CollectSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				CollectSubtree(child.m_GameObject, list);
			}
		}

		internal static void MarkDontDestroyOnLoad(GameObject root)
		{
			s_DontDestroy.Add(root);
		}

		// Scene change: every root object not kept by DontDestroyOnLoad goes, with its messages.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
				if (s_DontDestroy.Contains(go)) continue;
				DestroyNow(go);
			}
			Compact();
		}

		internal static void ResetAll()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_DontDestroy.Clear();
			s_DestroyQueue.Clear();
		}
	}

	// The Unity messages a script type implements, found by name at any access level, inherited; cached per type.
	internal sealed class MessageTable
	{
		static readonly Dictionary<Type, MessageTable> s_Cache = new Dictionary<Type, MessageTable>();

		public MethodInfo Awake;
		public MethodInfo OnEnable;
		public MethodInfo Start;
		public MethodInfo Update;
		public MethodInfo LateUpdate;
		public MethodInfo FixedUpdate;
		public MethodInfo OnDisable;
		public MethodInfo OnDestroy;
		public MethodInfo OnApplicationPause;
		public MethodInfo OnApplicationQuit;
		public MethodInfo OnLevelWasLoaded;

		internal static MessageTable For(Type type)
		{
			lock (s_Cache)
			{
				MessageTable t;
				if (!s_Cache.TryGetValue(type, out t))
				{
					t = new MessageTable();
					t.Awake = Messages.FindMethod(type, "Awake", 0);
					t.OnEnable = Messages.FindMethod(type, "OnEnable", 0);
					t.Start = Messages.FindMethod(type, "Start", 0);
					t.Update = Messages.FindMethod(type, "Update", 0);
					t.LateUpdate = Messages.FindMethod(type, "LateUpdate", 0);
					t.FixedUpdate = Messages.FindMethod(type, "FixedUpdate", 0);
					t.OnDisable = Messages.FindMethod(type, "OnDisable", 0);
					t.OnDestroy = Messages.FindMethod(type, "OnDestroy", 0);
					t.OnApplicationPause = Messages.FindMethod(type, "OnApplicationPause", 1);
					t.OnApplicationQuit = Messages.FindMethod(type, "OnApplicationQuit", 0);
					t.OnLevelWasLoaded = Messages.FindMethod(type, "OnLevelWasLoaded", 1);
					s_Cache[type] = t;
				}
				return t;
			}
		}
	}

	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_ByName = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The most derived method named so with the given parameter count (-1: any).
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			foreach (MethodInfo m in Candidates(type, name))
			{
				if (paramCount < 0 || m.GetParameters().Length == paramCount) return m;
			}
			return null;
		}

		// All instance methods named so, most derived first (no generic methods, at most one parameter).
		internal static MethodInfo[] Candidates(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			lock (s_ByName)
			{
				MethodInfo[] found;
				if (s_ByName.TryGetValue(key, out found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
						bool overridden = false;
						foreach (MethodInfo seen in list)
						{
							if (seen.GetBaseDefinition() == m.GetBaseDefinition() && m.IsVirtual)
							{
								overridden = true;
								break;
							}
						}
						if (!overridden) list.Add(m);
					}
				}
				found = list.ToArray();
				s_ByName[key] = found;
				return found;
			}
		}

		// Calls a script method; an exception is logged (like the engine) and the loop goes on.
		internal static object Invoke(Object target, MethodInfo method, object[] args)
		{
			try
			{
				ParameterInfo[] ps = method.GetParameters();
				if (ps.Length == 0)
				{
					args = null;
				}
				else if (args == null || args.Length != ps.Length)
				{
					object[] full = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
					{
						if (args != null && i < args.Length) full[i] = args[i];
						else if (ps[i].ParameterType.IsValueType) full[i] = Activator.CreateInstance(ps[i].ParameterType);
					}
					args = full;
				}
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e, target);
			}
			return null;
		}

		static MethodInfo Pick(Type type, string name, object value)
		{
			MethodInfo[] candidates = Candidates(type, name);
			if (candidates.Length == 0) return null;
			MethodInfo noArg = null;
			MethodInfo anyOneArg = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (noArg == null) noArg = m;
					continue;
				}
				Type pt = ps[0].ParameterType;
				if (value != null && pt.IsInstanceOfType(value)) return m;
				if (value == null && anyOneArg == null && (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null)) anyOneArg = m;
			}
			if (value == null) return noArg ?? anyOneArg ?? candidates[0];
			return noArg;
		}

		// SendMessage to every script on an active object (disabled scripts included, as in the engine).
		internal static bool Send(GameObject go, string methodName, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = Pick(mb.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				object r = Invoke(mb, m, value != null ? new object[] { value } : null);
				IEnumerator e = r as IEnumerator;
				if (e != null && !mb.m_Destroyed && go.activeInHierarchy) Coroutines.Start(mb, e, methodName);
			}
			return received;
		}

		internal static bool CallByName(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = Pick(mb.GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
				return false;
			}
			object r = Invoke(mb, m, value != null ? new object[] { value } : null);
			IEnumerator e = r as IEnumerator;
			if (e != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Coroutines.Start(mb, e, methodName);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = Pick(mb.GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			try
			{
				return (IEnumerator)m.Invoke(mb, value != null && m.GetParameters().Length == 1 ? new object[] { value } : (m.GetParameters().Length == 1 ? new object[] { null } : null));
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, mb);
				return null;
			}
		}
	}
}
