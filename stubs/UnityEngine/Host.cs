// Stand-in for the engine's player loop (UnityEngine.Host, this port's own): scene, frames, messages, input feed, text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	// what Host.Click presses and Host.Screen shows (Button, texts)
	internal interface IPressable { bool Pressable { get; } void Press (); }
	internal interface IShownText { string ShownText { get; } }

	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		public static bool Building;              // while true, new objects and AddComponent get no messages
		public static bool QuitRequested { get; internal set; }   // set by Application.Quit()
		public static readonly List<Exception> Errors = new List<Exception> ();   // exceptions thrown by scripts (also logged)
		public static Action<string> Log = Console.WriteLine;
		public static event Action<float, float> Ticking;
		public static event Action Unloading;

		internal static readonly List<GameObject> roots = new List<GameObject> ();
		class Pending { public MonoBehaviour mb; public Object obj; public string method; public double due; public float rate; public bool gone; }
		static readonly List<Pending> invokes = new List<Pending> (), destroys = new List<Pending> (), animEvents = new List<Pending> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

		// ---- scene ----
		public static void Load (GameObject root) => MakeLive (root);

		internal static void MakeLive (GameObject go)
		{
			foreach (var g in Subtree (go))
				g.live = true;
			if (go.transform.parentRaw is null && !roots.Contains (go))
				roots.Add (go);
			if (!Building)
				Refresh (go);
		}

		// Awake/OnEnable/OnDisable for the scripts of an object and its children, parents first
		internal static void Refresh (GameObject go)
		{
			foreach (var g in Subtree (go))
				foreach (var c in g.components.ToArray ())
					if (c is MonoBehaviour mb)
						mb.Sync ();
		}

		internal static List<GameObject> Subtree (GameObject go)
		{
			var list = new List<GameObject> ();
			Collect (go.transform, list, true);
			return list;
		}

		// the loaded objects in hierarchy order (active ones only unless asked)
		internal static List<GameObject> Walk (bool includeInactive)
		{
			var list = new List<GameObject> ();
			foreach (var r in roots.ToArray ())
				Collect (r.transform, list, includeInactive);
			return list;
		}

		static void Collect (Transform t, List<GameObject> list, bool includeInactive)
		{
			var g = t.gameObject;
			if (g.destroyed || (!includeInactive && !g.activeSelfFlag))
				return;
			list.Add (g);
			for (int i = 0; i < t.children.Count; i++)
				Collect (t.children[i], list, includeInactive);
		}

		static List<MonoBehaviour> Scripts ()
		{
			var list = new List<MonoBehaviour> ();
			foreach (var g in Walk (false))
				foreach (var c in g.components)
					if (c is MonoBehaviour mb && mb.isOn)
						list.Add (mb);
			return list;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod (Type type, string name, int argc)
		{
			if (methods.TryGetValue ((type, name, argc), out var found))
				return found;
			MethodInfo best = null;
			for (var k = type; k != null && k != typeof (MonoBehaviour) && best == null; k = k.BaseType)
				foreach (var m in k.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) {
						int n = m.GetParameters ().Length;
						if (n == argc)
							best = m;
						else if (n == 0 && best == null)
							best = m;
					}
			return methods[(type, name, argc)] = best;
		}

		// calls a script's method by name when it has one; a returned IEnumerator runs as a coroutine
		internal static bool Send (MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod (mb.GetType (), name, args.Length);
			if (m == null)
				return false;
			try {
				var r = m.Invoke (mb, m.GetParameters ().Length == 0 ? null : args);
				if (r is IEnumerator e)
					StartCoroutine (mb, e);
			} catch (Exception ex) {
				Report (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex, mb.GetType ().Name + "." + name);
			}
			return true;
		}

		internal static void SendAll (GameObject go, string name, params object[] args)
		{
			foreach (var c in go.components.ToArray ())
				if (c is MonoBehaviour mb && !mb.destroyed)
					Send (mb, name, args);
		}

		internal static void Report (Exception e, string where)
		{
			Errors.Add (e);
			var frame = (e.StackTrace ?? "").Split ('\n')[0].Trim ();
			Log ("Exception in " + where + ": " + e.GetType ().Name + ": " + e.Message + (frame.Length > 0 ? " (" + frame + ")" : ""));
		}

		// ---- the frame ----
		public static void Step (float dt)
		{
			Time.BeginFrame (dt);
			Input.BeginFrame ();
			for (int round = 0; round < 4; round++) {
				bool any = false;
				foreach (var mb in Scripts ())
					if (mb.isOn && !mb.started && !mb.destroyed) {
						mb.started = any = true;
						Send (mb, "Start");
					}
				if (!any)
					break;
			}
			if (Time.deltaTime > 0f)
				Physics2D.Simulate (Time.deltaTime);
			// Only Update is sent each frame: unlike Unity's loop, no FixedUpdate or LateUpdate
			// message is ever called, and physics steps once per frame by that frame's delta time.
			CallAll ("Update");
			RunInvokes ();
			RunCoroutines (false);
			try {
				Ticking?.Invoke (Time.deltaTime, dt);
			} catch (Exception ex) {
				Report (ex, "Ticking");
			}
			RunAnimEvents ();
			RunVisibility ();
			RunCoroutines (true);
			RunDestroys ();
			Input.EndFrame ();
		}

		static void CallAll (string name)
		{
			foreach (var mb in Scripts ())
				if (mb.isOn && mb.started && !mb.destroyed && FindMethod (mb.GetType (), name, 0) != null)
					Send (mb, name);
		}

		public static void Wait (float seconds, float step = FrameTime)
		{
			int frames = (int)Math.Ceiling (seconds / step - 1e-3);
			for (int i = 0; i < frames; i++)
				Step (Math.Min (step, seconds - i * step));
		}

		// ---- input ----
		public static void Key (KeyCode key) => Input.pendingKeys.Add (key);

		public static void Tap (Vector2 screenPos)
		{
			Input.Feed (1, screenPos);
			Step (FrameTime);
			Input.Feed (3, screenPos);
			Step (FrameTime);
		}

		public static void Swipe (Vector2 from, Vector2 to)
		{
			Input.Feed (1, from);
			Step (FrameTime);
			Input.Feed (2, to);
			Step (FrameTime);
			Input.Feed (3, to);
			Step (FrameTime);
		}

		public static bool Click (string name)
		{
			foreach (var g in Walk (false)) {
				if (g.name != name)
					continue;
				foreach (var c in g.components)
					if (c is IPressable p && p.Pressable) {
						try {
							p.Press ();
						} catch (Exception ex) {
							Report (ex, "click " + name);
						}
						Step (FrameTime);
						return true;
					}
			}
			return false;
		}

		public static void Focus (bool has)
		{
			foreach (var mb in Scripts ())
				Send (mb, "OnApplicationFocus", has);
		}

		public static void Quit ()
		{
			foreach (var mb in Scripts ())
				Send (mb, "OnApplicationQuit");
		}

		public static void Unload ()
		{
			foreach (var r in roots.ToArray ())
				DestroyNow (r);
			roots.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			destroys.Clear ();
			animEvents.Clear ();
			Physics2D.Reset ();
			Input.Reset ();
			Time.timeScale = 1f;
			QuitRequested = false;
			DropDeadHandlers ();
			try {
				Unloading?.Invoke ();
			} catch (Exception ex) {
				Report (ex, "Unloading");
			}
		}

		// as a new process would: the scripts' static events forget the handlers of the unloaded scripts
		static void DropDeadHandlers ()
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type[] types;
				try { types = asm.GetTypes (); } catch (ReflectionTypeLoadException) { continue; }
				foreach (var t in types)
					if (typeof (MonoBehaviour).IsAssignableFrom (t) && !t.ContainsGenericParameters)
						foreach (var f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsInitOnly && !f.IsLiteral && f.GetValue (null) is Delegate d) {
								foreach (var h in d.GetInvocationList ())
									if (h.Target is MonoBehaviour)
										d = Delegate.Remove (d, h);
								f.SetValue (null, d);
							}
			}
		}

		// the plain text screen: texts, buttons and tagged objects of the active objects, in hierarchy order
		public static string Screen ()
		{
			var sb = new StringBuilder ();
			var inv = CultureInfo.InvariantCulture;
			foreach (var g in Walk (false)) {
				foreach (var c in g.components)
					if (c is IShownText t && !string.IsNullOrEmpty (t.ShownText))
						sb.Append ("text  ").Append (g.name).Append (": ").Append (t.ShownText.Replace ("\r", "").Replace ("\n", "\\n")).Append ('\n');
				foreach (var c in g.components)
					if (c is IPressable p && !c.destroyed && (!(c is Behaviour b) || b.enabled))
						sb.Append ("button ").Append (g.name).Append (p.Pressable ? " pressable\n" : " disabled\n");
				if (g.tag != "Untagged") {
					var pos = g.transform.position;
					sb.Append ("tagged ").Append (g.tag).Append (' ').Append (g.name).Append (" at (")
						.Append (pos.x.ToString ("F2", inv)).Append (", ").Append (pos.y.ToString ("F2", inv)).Append (")\n");
				}
			}
			return sb.ToString ();
		}

		// ---- Destroy ----
		internal static void QueueDestroy (Object obj, float t)
		{
			if (!Object.IsNull (obj))
				destroys.Add (new Pending { obj = obj, due = t > 0f ? Time.timeD + t : double.NegativeInfinity });
		}

		static void RunDestroys ()
		{
			foreach (var d in destroys.ToArray ())
				if (d.due <= Time.timeD + 1e-6) {
					destroys.Remove (d);
					DestroyNow (d.obj);
				}
		}

		internal static void DestroyNow (Object obj)
		{
			if (Object.IsNull (obj))
				return;
			if (obj is GameObject go) {
				// Destroying sends OnDisable to scripts that are on but never OnDestroy, which
				// Unity sends to each destroyed script whose Awake had run.
				var all = Subtree (go);
				foreach (var g in all)
					foreach (var c in g.components.ToArray ())
						if (c is MonoBehaviour mb && mb.isOn) {
							mb.isOn = false;
							Send (mb, "OnDisable");
						}
				var t = go.transform;
				if (t.parentRaw is null)
					roots.Remove (go);
				else
					t.parentRaw.children.Remove (t);
				foreach (var g in all) {
					g.destroyed = true;
					foreach (var c in g.components)
						Forget (c);
				}
			} else if (obj is Transform) {
				Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (obj is Component comp) {
				if (comp is MonoBehaviour mb) {
					if (mb.isOn) {
						mb.isOn = false;
						Send (mb, "OnDisable");
					}
				}
				Forget (comp);
				comp.gameObject.components.Remove (comp);
			} else
				obj.destroyed = true;
		}

		static void Forget (Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) {
				StopCoroutines (mb);
				CancelInvoke (mb);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke (MonoBehaviour mb, string name, float delay, float rate)
			=> invokes.Add (new Pending { mb = mb, method = name, due = Time.timeD + delay, rate = rate });

		internal static void CancelInvoke (MonoBehaviour mb)
		{
			foreach (var p in invokes)
				if (ReferenceEquals (p.mb, mb))
					p.gone = true;
		}

		static void RunInvokes ()
		{
			foreach (var p in invokes.ToArray ()) {
				if (p.gone || p.due > Time.timeD + 1e-6)
					continue;
				if (p.rate < 0f)
					p.gone = true;
				else
					p.due += Math.Max (p.rate, 1e-4f);
				if (!Send (p.mb, p.method))
					Debug.LogError ("Trying to Invoke method: " + p.mb.GetType ().Name + "." + p.method + " couldn't be called.");
			}
			invokes.RemoveAll (p => p.gone);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) {
				Debug.LogWarning ("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push (routine);
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		// runs the coroutine up to its next yield
		static void Advance (Coroutine co)
		{
			while (!co.done) {
				var top = co.stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception ex) {
					Report (ex, co.owner.GetType ().Name + " coroutine");
					co.done = true;
					break;
				}
				if (!moved) {
					co.stack.Pop ();
					co.done = co.stack.Count == 0;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator inner) {
					co.stack.Push (inner);
					continue;
				}
				co.waitingOn = y;
				co.yieldFrame = Time.frameCount;
				return;
			}
			foreach (var waiter in coroutines.ToArray ())   // a coroutine waiting on this one goes on at once
				if (!waiter.done && waiter.waitingOn == co)
					Advance (waiter);
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray ()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
					continue;
				}
				bool ready;
				if (co.waitingOn is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (co.waitingOn is Coroutine other)
					ready = other.done;
				else
					ready = Time.frameCount > co.yieldFrame;
				if (ready)
					Advance (co);
			}
			coroutines.RemoveAll (c => c.done);
		}

		internal static void StopCoroutines (MonoBehaviour mb)
		{
			foreach (var co in coroutines)
				if (ReferenceEquals (co.owner, mb))
					co.done = true;
		}

		// ---- animator clip events, visibility ----
		internal static void AddAnimEvent (Animator a, string method, float delay)
			=> animEvents.Add (new Pending { obj = a, method = method, due = Time.timeD + delay });

		static void RunAnimEvents ()
		{
			foreach (var e in animEvents.ToArray ())
				if (e.due <= Time.timeD + 1e-6) {
					animEvents.Remove (e);
					var a = (Animator)e.obj;
					if (a && a.enabled && a.gameObject.activeInHierarchy)
						SendAll (a.gameObject, e.method);
				}
		}

		static void RunVisibility ()
		{
			foreach (var g in Walk (false))
				foreach (var c in g.components.ToArray ())
					if (c is Renderer r && r.enabled && !r.destroyed) {
						// Any enabled renderer on an active object counts as visible, with no
						// camera check, and OnBecameInvisible is never sent; Unity sends both
						// according to whether some camera sees the renderer.
						bool fresh = r.seenFrame != Time.frameCount - 1;
						r.seenFrame = Time.frameCount;
						if (fresh)
							SendAll (g, "OnBecameVisible");
					}
		}
	}
}
