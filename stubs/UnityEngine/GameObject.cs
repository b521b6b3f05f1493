// Stand-in for the engine's GameObject, Component and Behaviour (UnityEngine): activation, components, Find, tags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfFlag = true;
		internal bool live;    // part of the loaded scene (gets messages)
		string tagName = "Untagged";

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) : this (name, true) { }

		internal GameObject (string name, bool register)
		{
			this.name = name;
			// Every object here starts with a RectTransform, while Unity's new GameObject() gets a
			// plain Transform.
			var t = new RectTransform ();   // every object is laid out like a UI object (see RectTransform)
			t.gameObject = this;
			components.Add (t);
			if (register && !Host.Building)
				Host.MakeLive (this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted here, and null or empty becomes "Untagged"; Unity throws when the
		/// tag set is not defined in the project's tag list.
		/// </summary>
		public string tag { get => tagName; set => tagName = string.IsNullOrEmpty (value) ? "Untagged" : value; }
		public bool CompareTag (string t) => tagName == t;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy {
			get {
				for (var t = transform; t != null; t = t.parentRaw)
					if (!t.gameObject.activeSelfFlag || t.gameObject.destroyed)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			if (destroyed || activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			if (live)
				Host.Refresh (this);
		}

		public T GetComponent<T> ()
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default;
		}

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return default;
			var own = GetComponent<T> ();
			if (own != null)
				return own;
			foreach (var child in transform.children) {
				var found = child.gameObject.GetComponentInChildren<T> (includeInactive);
				if (found != null)
					return found;
			}
			return default;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		internal Component AddComponent (Type type)
		{
			if (typeof (Transform).IsAssignableFrom (type))
				return transform;
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			c.OnAttached ();
			if (live && !Host.Building && c is MonoBehaviour mb)
				mb.Sync ();
			return c;
		}

		// active objects only; "a/b" matches an object b whose parent is a ("/a/b": a is a root)
		public static GameObject Find (string name)
		{
			var parts = name.TrimStart ('/').Split ('/');
			foreach (var go in Host.Walk (false)) {
				var t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 1; ok && i >= 0; i--, t = t?.parentRaw)
					ok = t != null && t.name == parts[i];
				if (ok && (!name.StartsWith ("/") || t == null))
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array or null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
			=> Host.Walk (false).FindAll (g => g.tagName == tag).ToArray ();

		public static GameObject FindGameObjectWithTag (string tag)
			=> Host.Walk (false).Find (g => g.tagName == tag);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;
		public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
		public Transform transform => gameObjectRef.transform;
		public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
		public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
		public bool CompareTag (string t) => gameObjectRef.CompareTag (t);
		public T GetComponent<T> () => gameObjectRef.GetComponent<T> ();
		public T GetComponentInChildren<T> (bool includeInactive = false) => gameObjectRef.GetComponentInChildren<T> (includeInactive);
		internal virtual void OnAttached () { }   // AddComponent's required companions
		internal void Require<T> () where T : Component
		{
			if (gameObjectRef.GetComponent<T> () == null)
				gameObjectRef.AddComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		public bool enabled {
			get => enabledFlag;
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && gameObject.live && !Host.Building)
					mb.Sync ();
			}
		}
	}
}
