// The start program: builds the scene, then plays it from commands on standard input (scene.md).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// With "benchmark" as the first argument, only the benchmark scene is drawn, once. Otherwise
	/// the first argument, if given, is the folder handed to Scene.Load, and the default is "save"
	/// beside the executable. Lines are then read until end of input, "quit" or Host.QuitRequested,
	/// and Host.Quit and Host.Unload run after each of these.
	/// </summary>
	static void Main (string[] args)
	{
		if (args.Length > 0 && args[0] == "benchmark") {
			// "benchmark legacy" gives spawn type 1; no second word, or any other word, gives 0.
			Benchmark (args.Length > 1 && args[1] == "legacy" ? 1 : 0);
			return;
		}
		Scene.Load (args.Length > 0 ? args[0] : Path.Combine (AppContext.BaseDirectory, "save"));
		Host.Wait (0.5f);
		// The centre is taken once, after the first half-second wait, so every later tap and swipe
		// starts from it.
		var centre = new Vector2 (UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine ()) != null) {
			// With a count of 2, everything after the first space stays in one piece, so "click
			// Play Now" passes "Play Now" to Host.Click.
			var words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1].Trim () : "";
			if (command == "quit")
				break;
			else if (command == "show")
				Console.Write (Host.Screen ());
			else if (command == "wait" && float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				Host.Wait (seconds);
			else if (command == "click") {
				if (!Host.Click (arg))
					Console.WriteLine ("no button " + arg);
			} else if (command == "tap")
				Host.Tap (centre);
			else if (command == "swipe" && Direction (arg) is Vector2 to)
				Host.Swipe (centre, centre + to * 300f);
			else if (command == "key" && arg == "escape") {
				Host.Key (KeyCode.Escape);
				Host.Step (Host.FrameTime);
			} else if (command == "focus" && (arg == "lost" || arg == "back"))
				Host.Focus (arg == "back");
			else if (command != "") {
				// Unrecognised lines print this and skip the settle wait; this includes a wait
				// with an unparsable number or a swipe with an unknown direction. Blank lines skip
				// it silently.
				Console.WriteLine ("commands: click NAME | tap | swipe left/right/up/down | key escape | wait SECONDS | show | focus lost/back | quit");
				continue;
			} else
				continue;
			// show and wait skip the extra half second, so show reports the current frame and wait
			// advances only by the seconds it was given.
			if (command != "show" && command != "wait")
				Host.Wait (0.5f);   // lets the screen settle
		}
		Host.Quit ();
		Host.Unload ();
	}

	/// <summary>
	/// Unit vectors with y up, which Main scales by 300 from the screen centre; any other word
	/// gives null, so the swipe branch does not match.
	/// </summary>
	static Vector2? Direction (string name)
	{
		switch (name) {
		case "left": return new Vector2 (-1, 0);
		case "right": return new Vector2 (1, 0);
		case "up": return new Vector2 (0, 1);
		case "down": return new Vector2 (0, -1);
		default: return null;
		}
	}

	// the second scene: the text library's Benchmark03 example ("benchmark legacy": legacy TextMesh)
	static void Benchmark (int spawnType)
	{
		LoadBenchmark (spawnType);
		Host.Step (Host.FrameTime);
		Console.Write (Host.Screen ());
		Host.Unload ();
	}

	// builds and loads that scene (the tests load it too)
	public static void LoadBenchmark (int spawnType)
	{
		// Building stays true while the root and its component are made and set up, and is reset
		// before Host.Load receives the root.
		Host.Building = true;
		var root = new GameObject ("Benchmark03");
		var bench = root.AddComponent<TMPro.Examples.Benchmark03> ();
		bench.SpawnType = spawnType;
		bench.TheFont = Resources.Load<Font> ("Fonts/Arial");
		Host.Building = false;
		Host.Load (root);
	}
}
