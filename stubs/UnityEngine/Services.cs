// Stand-in for the engine's static services (UnityEngine): Time, Input, Application, Screen, Resources, Random, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// virtual time: advanced only by Host.Step
	public static class Time
	{
		internal static double timeD, unscaledD, realtime;
		static float scale = 1f;
		public static float timeScale { get => scale; set => scale = Math.Max (0f, value); }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)timeD;
		public static float unscaledTime => (float)unscaledD;
		/// <summary>
		/// Real time here is only the sum of the dt values fed to BeginFrame and ignores the wall
		/// clock. Unity's realtimeSinceStartup follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup => (float)realtime;
		public static int frameCount { get; private set; }

		internal static void BeginFrame (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			timeD += deltaTime;
			unscaledD += dt;
			realtime += dt;
		}
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// mouse only (button 0); no touches. Host feeds it a frame ahead.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		static int pendingMouse;   // 1 down, 2 move, 3 up
		static Vector3 pendingPos;
		static bool down, up, held;

		public static bool simulateMouseWithTouches { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => 0;
		public static Touch GetTouch (int index) => throw new ArgumentException ("Index out of bounds.");
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
		public static bool GetMouseButtonDown (int button) => button == 0 && down;
		public static bool GetMouseButtonUp (int button) => button == 0 && up;
		public static bool GetMouseButton (int button) => button == 0 && held;

		internal static void Feed (int what, Vector2 pos)
		{
			pendingMouse = what;
			pendingPos = pos;
		}

		internal static void BeginFrame ()
		{
			keysDown.UnionWith (pendingKeys);
			pendingKeys.Clear ();
			if (pendingMouse != 0)
				mousePosition = pendingPos;
			if (pendingMouse == 1)
				down = held = true;
			else if (pendingMouse == 3) {
				up = true;
				held = false;
			}
			pendingMouse = 0;
		}

		internal static void EndFrame ()
		{
			keysDown.Clear ();
			down = up = false;
		}

		internal static void Reset ()
		{
			EndFrame ();
			pendingKeys.Clear ();
			pendingMouse = 0;
			held = false;
			mousePosition = Vector3.zero;
			simulateMouseWithTouches = true;
		}
	}

	public enum RuntimePlatform { LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get; set; } = Path.Combine (AppContext.BaseDirectory, "save");
		/// <summary>
		/// Only a flag is raised and the process keeps running, whereas Unity closes the player.
		/// </summary>
		public static void Quit () => Host.QuitRequested = true;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 whatever the window. Unity reports the current screen
		/// or window size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset (string text) { this.text = text; }
		public override string ToString () => text;
	}

	// text from AppContext.BaseDirectory/Resources/<path>.<ext>; art is a blank placeholder named after the path
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object> ();

		public static Object Load (string path) => Load (path, typeof (Object));
		public static T Load<T> (string path) where T : Object => Load (path, typeof (T)) as T;

		public static Object Load (string path, Type type)
		{
			if (cache.TryGetValue ((path, type), out var hit) && hit)
				return hit;
			Object result;
			string file = FindFile (path);
			string shortName = Path.GetFileName (path);
			// Apart from text assets, a blank object comes back whether or not a file exists at
			// the path. So a missing texture, sprite, prefab or other non-component asset is never
			// null here, while Unity's Load returns null for a path with no asset.
			if (type == typeof (TextAsset) || (type == typeof (Object) && file != null && IsText (file)))
				result = file == null ? null : new TextAsset (File.ReadAllText (file)) { name = shortName };
			else if (type == typeof (Object) || type == typeof (Texture) || type == typeof (Texture2D))
				result = new Texture2D (2, 2) { name = shortName };
			else if (type == typeof (Sprite))
				result = Sprite.Create (new Texture2D (2, 2) { name = shortName }, new Rect (0, 0, 2, 2), new Vector2 (0.5f, 0.5f));
			else if (type == typeof (GameObject))
				result = new GameObject (shortName, false);
			else if (!type.IsAbstract && typeof (Object).IsAssignableFrom (type) && !typeof (Component).IsAssignableFrom (type))
				result = (Object)Activator.CreateInstance (type, true);
			else
				result = null;
			if (result != null) {
				result.name = shortName;
				cache[(path, type)] = result;
			}
			return result;
		}

		static string FindFile (string path)
		{
			var full = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName (full);
			if (!Directory.Exists (dir))
				return null;
			var found = Directory.GetFiles (dir, Path.GetFileName (full) + ".*");
			Array.Sort (found, StringComparer.Ordinal);
			return found.Length > 0 ? found[0] : null;
		}

		static bool IsText (string file)
		{
			var ext = Path.GetExtension (file).ToLowerInvariant ();
			return ext == ".json" || ext == ".txt" || ext == ".csv" || ext == ".xml" || ext == ".bytes" || ext == ".yaml";
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static void InitState (int seed) => rng = new System.Random (seed);
		// upper bound excluded
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
		// both bounds included
		public static float Range (float min, float max) => min + (float)rng.NextDouble () * (max - min);
	}

	public static class Debug
	{
		public static void Log (object message) => Host.Log (message?.ToString () ?? "Null");
		public static void LogWarning (object message) => Host.Log ("Warning: " + (message?.ToString () ?? "Null"));
		public static void LogError (object message) => Host.Log ("Error: " + (message?.ToString () ?? "Null"));
	}
}
