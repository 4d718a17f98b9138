// Stand-in for the Unity engine's UnityEngine.Component: something attached to a GameObject; lookups go to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public Component()
		{
			mGameObject = GameObject.sConstructingOwner;
		}

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }

		public override string name
		{
			get { return !ReferenceEquals(mGameObject, null) ? mGameObject.name : base.name; }
			set { if (!ReferenceEquals(mGameObject, null)) mGameObject.name = value; else base.name = value; }
		}

		/// <summary>
		/// Unity's Component also has CompareTag, SendMessage and BroadcastMessage; this stub has
		/// none of them.
		/// </summary>
		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { mGameObject.GetComponents(results); }
		public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return mGameObject.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return mGameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return mGameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { mGameObject.GetComponentsInChildren(includeInactive, results); }
		public Component GetComponentInParent(Type type) { return mGameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return mGameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return mGameObject.GetComponentsInParent<T>(includeInactive); }
	}
}
