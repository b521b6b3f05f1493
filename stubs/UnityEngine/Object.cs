// Stand-in for the engine's Object base (UnityEngine): names, "destroyed means null", Destroy and Instantiate (deep copy).
#pragma warning disable SYSLIB0050 // [NonSerialized]/[Serializable] decide what Instantiate copies
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] readonly int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID () => id;
		public override string ToString () => name + " (" + GetType ().FullName + ")";

		// a destroyed object compares equal to null, as in the engine
		internal static bool IsNull (Object o) => o is null || o.destroyed;
		public static implicit operator bool (Object o) => !IsNull (o);
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object x ? this == x : o is null && destroyed;
		public override int GetHashCode () => id;

		public static void Destroy (Object obj) => Host.QueueDestroy (obj, 0f);
		public static void Destroy (Object obj, float t) => Host.QueueDestroy (obj, t);

		public static T Instantiate<T> (T original) where T : Object
		{
			var src = Source (original);
			return Cloner.Clone (original, src == null ? Vector3.zero : src.transform.position, src == null ? Quaternion.identity : src.transform.rotation);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
			=> Cloner.Clone (original, position, rotation);

		static GameObject Source (Object o) => o is GameObject g ? g : (o as Component)?.gameObject;
	}

	// Instantiate's deep copy: objects, children, components; fields copied; inner references remapped
	static class Cloner
	{
		static readonly object Keep = new object ();
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>> ();

		internal static T Clone<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			if (Object.IsNull (original))
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject srcRoot = original is GameObject g ? g : (original as Component)?.gameObject;
			if (srcRoot is null) {
				// MemberwiseClone also copies the readonly id and the destroyed flag, so this copy
				// shares the original's GetInstanceID and hash code, and its reference-typed
				// fields point at the same instances. Unity gives each instantiated object its own
				// ID.
				var copy = (Object)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (original, null);
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			var root = CloneTree (srcRoot, map);
			foreach (var pair in new List<KeyValuePair<object, object>> (map))
				if (pair.Key is Component c)
					CopyFields (c, pair.Value, map);
			root.name = srcRoot.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			if (!Host.Building)
				Host.MakeLive (root);
			return (T)map[original];
		}

		static GameObject CloneTree (GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject (src.name, false);
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				var cc = (Component)Activator.CreateInstance (c.GetType (), true);
				cc.gameObject = go;
				go.components.Add (cc);
				map[c] = cc;
			}
			foreach (var child in src.transform.children) {
				var cg = CloneTree (child.gameObject, map);
				cg.transform.parentRaw = go.transform;
				go.transform.children.Add (cg.transform);
			}
			return go;
		}

		/// <summary>
		/// Every instance field without [NonSerialized] is gathered, private fields and
		/// auto-property backing fields included. So Instantiate copies state that Unity's
		/// serializer leaves at the new instance's defaults unless the field is public or marked
		/// [SerializeField].
		/// </summary>
		static List<FieldInfo> Fields (Type t)
		{
			if (fieldCache.TryGetValue (t, out var list))
				return list;
			list = new List<FieldInfo> ();
			for (var k = t; k != null && k != typeof (object); k = k.BaseType)
				foreach (var f in k.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof (Delegate).IsAssignableFrom (f.FieldType))
						list.Add (f);
			return fieldCache[t] = list;
		}

		static void CopyFields (object src, object dst, Dictionary<object, object> map, int depth = 0)
		{
			foreach (var f in Fields (src.GetType ())) {
				var v = CopyValue (f.GetValue (src), map, depth);
				if (v != Keep)
					f.SetValue (dst, v);
			}
		}

		// a copy of a field value; Keep when the fresh instance's own value should stay
		static object CopyValue (object v, Dictionary<object, object> map, int depth)
		{
			if (v is null)
				return null;
			if (v is Object o)
				return map.TryGetValue (o, out var m) ? m : o;
			var t = v.GetType ();
			if (t.IsValueType || v is string)
				return v;
			if (depth > 8)
				return Keep;
			if (v is UnityEventBase ev)
				return ev.CloneWith (d => d.Target != null && map.TryGetValue (d.Target, out var tgt) ? Delegate.CreateDelegate (d.GetType (), tgt, d.Method) : d);
			if (v is Array arr) {
				var copy = Array.CreateInstance (t.GetElementType (), arr.Length);
				for (int i = 0; i < arr.Length; i++) {
					var e = CopyValue (arr.GetValue (i), map, depth + 1);
					copy.SetValue (e == Keep ? arr.GetValue (i) : e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				var copy = (IList)Activator.CreateInstance (t);
				foreach (var item in (IList)v) {
					var e = CopyValue (item, map, depth + 1);
					copy.Add (e == Keep ? item : e);
				}
				return copy;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof (object).Assembly && !(t.Namespace ?? "").StartsWith ("System")) {
				object copy;
				try { copy = Activator.CreateInstance (t, true); } catch (MissingMethodException) { return Keep; }
				CopyFields (v, copy, map, depth + 1);
				return copy;
			}
			return Keep;
		}
	}
}
