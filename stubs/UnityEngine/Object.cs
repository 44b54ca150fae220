// Stand-in for Unity's engine (UnityEngine): Object (null-on-destroy, Instantiate, Destroy, Find) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";
		public virtual string name { get => m_name; set => m_name = value; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) World.destroyQueue.Add((obj, World.time + t)); }
		public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
		/// <summary>
		/// This marks the GameObject of any object passed, a child one too. Unity applies
		/// DontDestroyOnLoad only to root GameObjects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.keep = true;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (var go in World.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) r.Add(go);
					foreach (var c in go.components) if (type.IsInstanceOfType(c)) r.Add(c);
				}
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		// Clones the hierarchy, copies serialized fields like Unity's serializer, remaps references into the copy.
		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			// Any other Object becomes a shallow field-by-field copy that keeps the original's
			// name. Unity copies its serialized data and appends (Clone) to the name.
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			var root = CloneGo(src, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (from, to) in pairs)
			{
				for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Serialized(f)) { var v = Copy(f.GetValue(from), f.FieldType, map, 0, out bool ok); if (ok) f.SetValue(to, v); }
				if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
			}
			var tr = root.transform;
			if (pos.HasValue) tr.position = pos.Value;
			if (rot.HasValue) tr.rotation = rot.Value;
			foreach (var (_, to) in pairs) World.Activate(to);
			return (Object)map[original];
		}

		static GameObject CloneGo(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name) { activeSelf = s.activeSelf, layer = s.layer, tag = s.tag };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (var c in s.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in s.transform.children) CloneGo(ch.gameObject, map, pairs).transform.SetParent(g.transform, false);
			return g;
		}

		static bool Serialized(FieldInfo f) => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
			&& !typeof(Delegate).IsAssignableFrom(f.FieldType);

		static bool PlainData(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType;

		// Copies a serializable value; ok is false for values Unity would not serialize (they keep their initializer).
		static object Copy(object v, Type ft, Dictionary<object, object> map, int depth, out bool ok)
		{
			ok = true;
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			// Every value type is returned as is, custom structs included. Object references held
			// inside a struct therefore still point at the original's objects, not the copy's,
			// unlike Unity, which remaps references inside serialized structs.
			if (PlainData(t)) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				var et = t.GetElementType();
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), et, map, depth + 1, out _), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(Copy(e, et, map, depth + 1, out _));
				return nl;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && !(v is IDictionary))
			{
				var n = Activator.CreateInstance(t, true);
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Serialized(f)) { var fv = Copy(f.GetValue(v), f.FieldType, map, depth + 1, out bool fok); if (fok) f.SetValue(n, fv); }
				return n;
			}
			ok = false;
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only a single required type is taken here. Unity's RequireComponent also has
		/// constructors for two and three types.
		/// </summary>
		public RequireComponent(Type t) { m_Type0 = t; }
	}
}
