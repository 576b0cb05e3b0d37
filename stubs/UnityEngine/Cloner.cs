// Part of the UnityEngine.Object stand-in: what Instantiate does. A GameObject is copied with its
// children; each component becomes a new instance of the same type with its serialized state copied;
// references to objects inside the copied hierarchy point at the copies.
// Which fields are copied:
//  - game scripts (types outside this assembly): Unity's rule: public fields and [SerializeField]
//    non-public fields (not static, readonly, const or [NonSerialized]) of serializable types:
//    primitives, enums, strings, structs, Unity objects, [Serializable] classes (copied deep),
//    arrays and List<T> of those. Other fields keep what the new instance's constructor set.
//  - stand-in types (this assembly, e.g. Image, Text, Button, UnityEvent): every instance field
//    (their state is what the engine would serialize), containers and classes copied deep;
//    delegates whose target is a component inside the copy are rebound to the copy.
//  - the engine's own bookkeeping (Object, Component, Behaviour, MonoBehaviour, Transform) is not copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent, bool worldSpace)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.ResetIdentity();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = CopyObjects(source, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (var (from, to) in pairs) CopyFields(from, to, map, from.GetType());

			Transform rt = root.transform;
			if (parent != null)
			{
				rt.parentInternal = parent;
				parent.children.Add(rt);
				if (worldSpace)
				{
					rt.position = source.transform.position;
					rt.rotation = source.transform.rotation;
				}
			}
			if (root.activeInHierarchy) EngineLoop.ActiveChanged(root, true);
			return original is GameObject ? root : (Object)map[original];
		}

		// Creates the GameObjects, transforms and (not yet awake) components of the copy.
		static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfFlag = src.activeSelfFlag;
			go.hideFlags = src.hideFlags;
			map[src] = go;

			Transform st = src.transform;
			if (st is RectTransform srt)
			{
				RectTransform r = new RectTransform();
				r.CopyRectFrom(srt);
				go.SetTransform(r);
			}
			Transform t = go.transform;
			if (!(st is RectTransform)) t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;

			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = GameObject.NewComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
				copy.hideFlags = c.hideFlags;
				go.AttachSilently(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in st.children)
			{
				if (child.gameObject.destroyed) continue;
				GameObject cc = CopyObjects(child.gameObject, map, pairs);
				cc.transform.parentInternal = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object) || t == typeof(ValueType);
		}

		static List<FieldInfo> CopiedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
			{
				bool stubType = t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsNotSerialized) continue;
					if (stubType)
					{
						list.Add(f);
						continue;
					}
					if (f.IsInitOnly) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!UnitySerializable(f.FieldType)) continue;
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		// What Unity's serializer would store for a game script's field.
		static bool UnitySerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && UnitySerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			if (t.Assembly == stubs) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return t == typeof(decimal);
			return t.GetCustomAttribute<SerializableAttribute>() != null || t.IsValueType && t.IsSerializable;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
		{
			foreach (FieldInfo f in CopiedFields(type))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Type || v is decimal) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (t.IsValueType)
			{
				List<FieldInfo> fs = CopiedFields(t);
				if (fs.Count == 0) return v;
				object boxed = memberwiseClone.Invoke(v, null);
				CopyFields(v, boxed, map, t);
				return boxed;
			}
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Delegate d) return Rebind(d, map);
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (DictionaryEntry e in dict) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return copy;
			}
			if (v is IList list && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return v;
			if (t.Assembly != stubs && t.GetCustomAttribute<SerializableAttribute>() == null) return v;
			object obj = RuntimeHelpers.GetUninitializedObject(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) ctor.Invoke(obj, null);
			map[v] = obj;
			CopyFields(v, obj, map, t);
			return obj;
		}

		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate[] parts = d.GetInvocationList();
			Delegate result = null;
			foreach (Delegate p in parts)
			{
				Delegate q = p;
				if (p.Target is Object o && map.TryGetValue(o, out object copy))
					q = Delegate.CreateDelegate(p.GetType(), copy, p.Method);
				result = Delegate.Combine(result, q);
			}
			return result;
		}
	}
}
