// Stand-in for Unity's Instantiate cloning (Unity engine, absent here): copies a whole hierarchy the way Unity's
// serializer sees it, remaps references into the hierarchy to the clone, then wakes the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				Object copy = original.ShallowCopy();
				copy.instanceId = ++Object.lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> parts = new List<Component>();
			GameObject root = CopyTree(source.transform, null, map, parts);
			foreach (Component c in parts)
			{
				Component d = (Component)map[c];
				CopyFields(c, d, c.GetType(), map, 0);
				if (c is Behaviour b)
					((Behaviour)d).on = b.on;
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.localRotation = place ? rotation : source.transform.rotation;
			foreach (GameObject g in Engine.Subtree(root))
				foreach (Component c in g.components.ToArray())
					Engine.Wake(c);
			return map[original];
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map, List<Component> parts)
		{
			GameObject s = source.gameObject;
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
			map[s] = g;
			g.transform.parentT = parent;
			parent?.children.Add(g.transform);
			foreach (Component c in s.components)
			{
				map[c] = c is Transform ? g.transform : g.AddInternal(c.GetType());
				parts.Add(c);
			}
			foreach (Transform child in source.children)
				CopyTree(child, g.transform, map, parts);
			return g;
		}

		static FieldInfo[] Plan(Type type)
		{
			if (plans.TryGetValue(type, out FieldInfo[] plan))
				return plan;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType))
						list.Add(f);
			return plans[type] = list.ToArray();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (IsList(t))
				return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			return !t.IsArray && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsPointer
				&& (t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Plan(type))
				f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, depth));
		}

		static object Copy(object value, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (t.IsPrimitive || t.IsEnum)
				return value;
			if (t == typeof(string))
				return value ?? "";
			if (typeof(Object).IsAssignableFrom(t))
				return value != null && map.TryGetValue((Object)value, out Object mapped) ? mapped : value;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array source = (Array)value ?? Array.CreateInstance(e, 0);
				if (e.IsPrimitive || e.IsEnum || (e.IsValueType && e.Assembly == engine))
					return source.Clone();
				Array array = Array.CreateInstance(e, source.Length);
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Copy(source.GetValue(i), e, map, depth), i);
				return array;
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				if (value != null)
					foreach (object item in (IList)value)
						list.Add(Copy(item, e, map, depth));
				return list;
			}
			if (t.IsValueType && t.Assembly == engine)
				return value;
			if (depth > 7)
				return null;
			object target = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value ?? target, target, t, map, depth + 1);
			return target;
		}
	}
}
