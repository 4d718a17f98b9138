// Stand-in for the Unity engine's Object.Instantiate copying: a game object's hierarchy is rebuilt with new
// components; their fields are copied by reflection (engine types: all fields; project scripts: the fields the
// engine serializes, i.e. public or [SerializeField], not [NonSerialized]/static/readonly); references to
// objects inside the copied hierarchy point at their copies; lists, arrays and [Serializable] values are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		const int kMaxDepth = 10;
		const BindingFlags kFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Assembly sEngineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> sFieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject srcRoot = original as GameObject;
			Component srcComponent = original as Component;
			if (srcComponent != null) srcRoot = srcComponent.gameObject;
			if (srcRoot == null)
			{
				Object copy = CreateInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			EngineLoop.SuspendActivation();
			GameObject dstRoot;
			try
			{
				dstRoot = CloneStructure(srcRoot, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (!(pair.Key is GameObject)) CopyFields(pair.Key, pair.Value, map);
				dstRoot.name = srcRoot.name + "(Clone)";
				Transform t = dstRoot.transform;
				if (placed)
				{
					t.position = position;
					t.rotation = rotation;
				}
				else
				{
					t.position = srcRoot.transform.position;
					t.rotation = srcRoot.transform.rotation;
				}
			}
			finally
			{
				EngineLoop.ResumeActivation();
			}
			EngineLoop.Activate(dstRoot);
			return map[original];
		}

		static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			dst.mActiveSelf = src.mActiveSelf;
			if (src.mTransform.GetType() != typeof(Transform)) dst.AddComponentSilently(src.mTransform.GetType());
			if (parent != null) dst.mTransform.SetParent(parent, false);
			foreach (Component c in src.mComponents)
			{
				if (c is Transform) { map[c] = dst.mTransform; continue; }
				map[c] = dst.CreateComponent(c.GetType());
			}
			foreach (Transform child in src.mTransform.mChildren)
				CloneStructure(child.gameObject, dst.mTransform, map);
			return dst;
		}

		static Object CreateInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) return (Object)ctor.Invoke(null);
			Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			typeof(Object).GetConstructor(Type.EmptyTypes).Invoke(o, null);
			return o;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			Transform st = src as Transform;
			if (st != null)
			{
				Transform dt = (Transform)dst;
				dt.mLocalPosition = st.mLocalPosition;
				dt.mLocalRotation = st.mLocalRotation;
				dt.mLocalScale = st.mLocalScale;
			}
			Behaviour sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst).mEnabled = sb.mEnabled;
			if (!(src is Component)) dst.hideFlags = src.hideFlags;
			foreach (FieldInfo f in CopiedFields(src.GetType()))
				f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject);
		}

		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] cached;
			if (sFieldCache.TryGetValue(type, out cached)) return cached;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (IsEngineBase(t)) continue;
				bool engine = t.Assembly == sEngineAssembly;
				foreach (FieldInfo f in t.GetFields(kFields))
				{
					if (f.IsLiteral) continue;
					if (!engine && !IsSerializedField(f)) continue;
					fields.Add(f);
				}
			}
			cached = fields.ToArray();
			sFieldCache[type] = cached;
			return cached;
		}

		static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) return false;
			return IsSerializableType(f.FieldType, 0);
		}

		static bool IsSerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && IsSerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == sEngineAssembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type) return value;
			if (depth >= kMaxDepth) return value;
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1) return array.Clone();
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t, list.Count);
				foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			bool engine = t.Assembly == sEngineAssembly;
			if (!engine && !t.IsDefined(typeof(SerializableAttribute), false)) return value;
			if (!engine && t.Assembly == typeof(object).Assembly) return value;
			object clone = RuntimeHelpers.GetUninitializedObject(t);
			// Inside a nested value, this stub copies every instance field, including private and
			// [NonSerialized] ones. Unity carries over only the fields it serializes.
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(kFields))
					if (!f.IsLiteral && !f.IsStatic) f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
			return clone;
		}
	}
}
