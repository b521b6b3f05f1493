using UnityEngine;
using GameDataEditor;

/// <summary>
/// Sits on the scene's first object. Loads the saved game data and holds the data objects and the
/// game-wide state (mode, screen, pause flag) that every other script reads.
/// </summary>
public class GameDataScript : MonoBehaviour {

	public enum SubGameModes { score, acc, timed, coins, fly, feed }
	public enum GameState { menu, map, game, gameoverlay, shop }

	public static GDEGameData gameData;
	public static GDELevelsData levelsdata;
	public static GDETutorialData tutorialData;
	public static GDEClothesData hatsdata;
	public static GDEClothesData headsdata;
	public static GDEClothesData bodysdata;
	public static GDEClothesData pantsdata;

	// "arcade" or "story"
	public static string gameMode = "arcade";
	// mission of the story level being played
	public static SubGameModes subGameMode = SubGameModes.score;
	public static GameState gameState = GameState.menu;
	// false while paused or while a tutorial step holds the game
	public static bool GameplayActive = true;
	public static bool isShopOpen = false;
	// menu screen to open when the menu shows next (1 lottery, 2 and 3 pet, 4 character; 0 none)
	public static int forceMenu = 0;
	// meadows, blizzard or inferno: the setting of the chosen story level
	public static string storyLevelSetting = "meadows";

	public delegate void changeState();
	public static event changeState onChangeState;

	void Awake ()
	{
		GDEDataManager.Init ("gde_data", false);

		gameData = new GDEGameData (GDEItemKeys.GameData_GameData);
		levelsdata = new GDELevelsData (GDEItemKeys.Levels_Levels);
		tutorialData = new GDETutorialData (GDEItemKeys.Tutorial_Tutorial);
		hatsdata = new GDEClothesData (GDEItemKeys.Clothes_Hats);
		headsdata = new GDEClothesData (GDEItemKeys.Clothes_Heads);
		bodysdata = new GDEClothesData (GDEItemKeys.Clothes_Bodies);
		pantsdata = new GDEClothesData (GDEItemKeys.Clothes_Pants);
	}

	public static void ChangeState (GameState state)
	{
		gameState = state;
		if (onChangeState != null)
		{
			onChangeState ();
		}
	}

	// the saved coin count
	public static int Coins
	{
		get { return gameData.coins; }
		set { gameData.coins = value; }
	}
}
