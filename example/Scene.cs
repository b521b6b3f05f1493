// The host's part of the game's scene: what the engine's scene file would hold, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Scene
{
	// the stage roots, in load order (scene.md)
	public static GameObject GameData, Hud, Tutorial, MenuStage, GameStage, MapStage, ShopStage;
	// templates that never run, copied by Instantiate
	public static GameObject Prefabs;

	public static GameObject Obj (string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive (active);
		return go;
	}

	public static T Add<T> (GameObject go) where T : Component
	{
		return go.AddComponent<T> ();
	}

	public static GameObject Btn (string name, GameObject parent, UnityEngine.Events.UnityAction onClick, bool active = true)
	{
		var go = Obj (name, parent, active);
		go.AddComponent<Button> ().onClick.AddListener (onClick);
		return go;
	}

	public static TextMeshProUGUI Text (string name, GameObject parent, bool active = true)
	{
		return Obj (name, parent, active).AddComponent<TextMeshProUGUI> ();
	}

	// sets a public or private field of a script, as the scene's inspector values would
	public static void Set (object target, string field, object value)
	{
		var t = target.GetType ();
		FieldInfo f = null;
		for (; f == null && t != null; t = t.BaseType)
			f = t.GetField (field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (f == null)
			throw new ArgumentException (target.GetType ().Name + " has no field " + field);
		f.SetValue (target, value);
	}

	// the first object with that name under any built root, active or not (for cross-stage links)
	public static GameObject Named (string name)
	{
		foreach (var root in new[] { Prefabs, GameData, Hud, Tutorial, MenuStage, GameStage, MapStage, ShopStage }) {
			var found = root == null ? null : Search (root.transform, name);
			if (found != null)
				return found.gameObject;
		}
		throw new ArgumentException ("no object named " + name);
	}

	static Transform Search (Transform t, string name)
	{
		if (t.name == name)
			return t;
		for (int i = 0; i < t.childCount; i++) {
			var found = Search (t.GetChild (i), name);
			if (found != null)
				return found;
		}
		return null;
	}

	// builds the whole scene with its save folder and loads it
	public static void Load (string saveFolder)
	{
		System.IO.Directory.CreateDirectory (saveFolder);
		Application.persistentDataPath = saveFolder;
		// as in a new run of the program (tests load again): no data yet when the menu's OnEnable runs
		GameDataScript.gameData = null; GameDataScript.levelsdata = null; GameDataScript.tutorialData = null;
		GameDataScript.hatsdata = GameDataScript.headsdata = GameDataScript.bodysdata = GameDataScript.pantsdata = null;
		GameDataScript.gameMode = "arcade"; GameDataScript.subGameMode = GameDataScript.SubGameModes.score;
		GameDataScript.gameState = GameDataScript.GameState.menu; GameDataScript.GameplayActive = true;
		GameDataScript.isShopOpen = false; GameDataScript.forceMenu = 0; GameDataScript.storyLevelSetting = "meadows";
		GameplayMasterScript.MaxAmmo = 100; GameplayMasterScript.Ammo = 50;
		Host.Building = true;
		BuildPrefabs ();
		BuildGameData ();
		BuildHud ();
		BuildTutorial ();
		BuildMenu ();
		BuildGame ();
		BuildMap ();
		BuildShop ();
		LinkMenu ();
		LinkGame ();
		Host.Building = false;
		// the menu before the tutorial: its scripts start before the onboarding hides it
		foreach (var root in new[] { Hud, MenuStage, Tutorial, GameStage, MapStage, ShopStage, GameData })
			Host.Load (root);
	}
}
