// Stand-in for the Unity engine (UnityEngine.GameObject): name, tag, layer, active state, components, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// True for prefabs/assets that are not part of the running scene: no messages, not found by Find.
		internal bool m_IsAsset;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			Init(name, false);
		}

		internal GameObject(string name, bool asset)
		{
			Init(name, asset);
		}

		void Init(string name, bool asset)
		{
			this.name = name ?? string.Empty;
			m_IsAsset = asset;
			m_Transform = (Transform)Lifecycle.CreateComponent(this, typeof(Transform));
			m_Components.Add(m_Transform);
			if (!asset) Lifecycle.RegisterGameObject(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		/// <summary>
		/// Any string is accepted here, and null becomes "Untagged", unlike Unity, which rejects a
		/// tag that is not defined in the project's tag list with an error.
		/// </summary>
		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return m_Layer; }
			set
			{
				if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				m_Layer = value;
			}
		}

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				Transform t = m_Transform;
				while (t != null)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
					t = t.m_Parent;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			bool after = activeInHierarchy;
			if (before != after) Lifecycle.HierarchyActiveChanged(this, after);
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		// ---- Components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			return Lifecycle.AddComponent(this, componentType);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectOwn(type, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<Component> list = new List<Component>();
			CollectOwn(typeof(T), list);
			return Cast<T>(list);
		}

		internal void CollectOwn(Type type, List<Component> list)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
		}

		internal static T[] Cast<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return FindInChildren(this, type, includeInactive);
		}

		static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			else if (!go.m_ActiveSelf)
			{
				return null;
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Component c = FindInChildren(child.m_GameObject, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			go.CollectOwn(type, list);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				CollectInChildren(child.m_GameObject, type, includeInactive, list);
			}
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, typeof(T), includeInactive, list);
			return Cast<T>(list);
		}

		public Component GetComponentInParent(Type type)
		{
			Transform t = m_Transform;
			while (t != null)
			{
				if (t.m_GameObject.activeInHierarchy)
				{
					Component c = t.m_GameObject.GetComponent(type);
					if (c != null) return c;
				}
				t = t.m_Parent;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		// ---- Messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool received = Messages.Send(go, methodName, parameter);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (Broadcast(child.m_GameObject, methodName, parameter)) received = true;
			}
			return received;
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			Transform t = m_Transform;
			while (t != null)
			{
				if (Messages.Send(t.m_GameObject, methodName, value)) received = true;
				t = t.m_Parent;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// ---- Find ----

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool rooted = name.StartsWith("/");
				string path = rooted ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in Lifecycle.LiveObjects())
				{
					if (go.name != first || !go.activeInHierarchy) continue;
					if (rooted && go.m_Transform.m_Parent != null) continue;
					if (rest == null) return go;
					Transform found = go.m_Transform.Find(rest);
					if (found != null && found.m_GameObject.activeInHierarchy) return found.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in Lifecycle.LiveObjects())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		// ---- Legacy component accessors ----

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message)
			: base(message)
		{
		}
	}
}
