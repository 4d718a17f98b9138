// Stand-in for the Unity engine's UnityEngine.Object: identity, "destroyed equals null", deferred Destroy,
// Instantiate (deep clone, see ObjectCloner), DontDestroyOnLoad and the live-object lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextInstanceId;
		// every live object by instance id (creation order), for FindObjectsOfType / FindObjectsOfTypeAll
		internal static readonly SortedDictionary<int, Object> sLiveObjects = new SortedDictionary<int, Object>();

		internal readonly int mInstanceId;
		internal bool mDestroyed;
		string mName;

		public Object()
		{
			mInstanceId = ++sNextInstanceId;
			sLiveObjects[mInstanceId] = this;
		}

		public virtual string name
		{
			get { return mName ?? string.Empty; }
			set { mName = value; }
		}

		public HideFlags hideFlags { get; set; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }

		internal void MarkDestroyed()
		{
			mDestroyed = true;
			sLiveObjects.Remove(mInstanceId);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !IsAlive(x), yNull = !IsAlive(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return IsAlive(exists); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return mInstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// This stub ignores allowDestroyingAssets and destroys any live object. Unity refuses to
		/// destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj)) return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (go == null && c != null) go = c.gameObject;
			if (go == null) return;
			go.transform.root.gameObject.mDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Clone(original, true, position, rotation);
		}

		// live objects of a type; components and game objects only while active in the scene (as the engine)
		internal static List<Object> FindLive(Type type, bool includeInactiveAndAssets)
		{
			List<Object> found = new List<Object>();
			foreach (Object o in sLiveObjects.Values)
			{
				if (o.mDestroyed || !type.IsInstanceOfType(o)) continue;
				if (!includeInactiveAndAssets)
				{
					GameObject go = o as GameObject;
					Component c = o as Component;
					if (c != null) go = c.gameObject;
					if (go != null && !go.activeInHierarchy) continue;
					if (go == null && c != null) continue;
				}
				found.Add(o);
			}
			return found;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = FindLive(type, false);
			return found.Count > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = FindLive(type, false);
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> found = FindLive(typeof(T), false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++) result[i] = (T)found[i];
			return result;
		}
	}
}
