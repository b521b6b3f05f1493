// Shared set-up: each test loads the start program's scene with its own save folder.
using System;
using System.Collections.Generic;
using System.IO;
using GameDataEditor;
using UnityEngine;
using Xunit;

// the game's state is static: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string SaveFolder = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
	protected readonly List<string> Log = new List<string> ();

	protected GameTest ()
	{
		Host.Log = line => Log.Add (line);
		Host.Errors.Clear ();
	}

	// loads the scene as the start program does and lets it settle
	protected void Start ()
	{
		Scene.Load (SaveFolder);
		Host.Wait (0.5f);
	}

	// a save past the onboarding and its story-mode tip, with what prepare sets, then a relaunch
	protected void StartOnboarded (Action prepare = null)
	{
		Start ();
		GameDataScript.tutorialData.boadingCompleted = true;
		GameDataScript.tutorialData.tuts[23].done = true;
		prepare?.Invoke ();
		GDEDataManager.Save ();
		Restart ();
	}

	// a save file past the onboarding and its story-mode tip, plus ", \"item.field\": value" pairs, then the scene
	protected void StartWithSave (string values = "")
	{
		Directory.CreateDirectory (SaveFolder);
		File.WriteAllText (Path.Combine (SaveFolder, "gde_data_saved.json"),
			"{\"Tutorial.boadingCompleted\": true, \"Tutorial.tuts[23].done\": true" + values + "}");
		Start ();
	}

	// leaves the game and loads it again from the same save
	protected void Restart ()
	{
		Host.Quit ();
		Host.Unload ();
		Start ();
	}

	protected void Click (string name)
	{
		Assert.True (Host.Click (name), "no pressable button " + name);
		Host.Wait (0.5f);
	}

	// a swipe from the screen's centre dx pixels sideways, and the moment after it
	protected void Swipe (float dx)
	{
		Host.Swipe (new Vector2 (540, 960), new Vector2 (540 + dx, 960));
		Host.Wait (0.5f);
	}

	// whether the "new" marker (child 0) of that button shows
	protected static bool Marked (string button) => Scene.Named (button).transform.GetChild (0).gameObject.activeSelf;

	protected string Screen => Host.Screen ();

	public void Dispose ()
	{
		Host.Unload ();
		Host.Log = Console.WriteLine;
		if (Directory.Exists (SaveFolder))
			Directory.Delete (SaveFolder, true);
	}
}
