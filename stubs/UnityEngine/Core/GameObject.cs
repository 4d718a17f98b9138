// Stand-in for the Unity engine's UnityEngine.GameObject: a named node holding components (always a Transform),
// active state with OnEnable/OnDisable through the hierarchy, component lookups by class or interface.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// the game object a component being constructed belongs to (read by Component's constructor)
		[ThreadStatic] internal static GameObject sConstructingOwner;

		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool mDontDestroyOnLoad;
		internal bool mIsAsset;

		/// <summary>
		/// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, defined or not. Unity throws when a tag that is not defined
		/// is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			mTransform = (Transform)CreateComponent(typeof(Transform));
			EngineLoop.sRootObjects.Add(mTransform);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (mIsAsset) return false;
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.gameObject.mActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) EngineLoop.Activate(this);
			else EngineLoop.Deactivate(this);
		}

		internal Component CreateComponent(Type type)
		{
			GameObject previous = sConstructingOwner;
			sConstructingOwner = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				sConstructingOwner = previous;
			}
			c.mGameObject = this;
			mComponents.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) EngineLoop.sBehaviours.Add(mb);
			return c;
		}

		// adds the component (and its [RequireComponent] types) without running Awake/OnEnable
		internal Component AddComponentSilently(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponentSilently(needed);
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(mTransform)) return mTransform;
				return mTransform.ReplaceWith(componentType);
			}
			return CreateComponent(componentType);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentSilently(componentType);
			if (activeInHierarchy) EngineLoop.Activate(this);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			GetComponents(found);
			return found.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in mComponents)
				if (c is T) results.Add((T)(object)c);
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> results, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c))
				{
					results.Add(c);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				child.gameObject.CollectInChildren(type, includeInactive, results, firstOnly);
				if (firstOnly && results.Count > 0) return;
			}
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, true);
			return found.Count > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, false);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++) result[i] = (T)(object)found[i];
			return result;
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.mComponents)
					if (c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		// "name" or a path "a/b/c" ("/a/b" = from a root); only active objects, as the engine
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool rootOnly = name.StartsWith("/");
				string path = rootOnly ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (Transform t in EngineLoop.AllSceneTransforms())
				{
					if (rootOnly && t.mParent != null) continue;
					if (t.gameObject.name != first || !t.gameObject.activeInHierarchy) continue;
					Transform hit = rest == null ? t : t.Find(rest);
					if (hit != null && hit.gameObject.activeInHierarchy) return hit.gameObject;
				}
				return null;
			}
			foreach (Transform t in EngineLoop.AllSceneTransforms())
				if (t.gameObject.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// The mesh is a new, empty one and the collider a plain Collider. Unity gives the
			// primitive's built-in mesh and a matching BoxCollider, SphereCollider,
			// CapsuleCollider or MeshCollider.
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Collider>();
			return go;
		}
	}
}
