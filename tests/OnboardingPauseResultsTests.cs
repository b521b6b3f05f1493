// The onboarding, pause/resume/home, and the arcade results screen.
using System;
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game through the GameTest helpers and drives it with clicks, taps, keys and
/// waits on Host. It then checks the text dump in Screen, the saved data, and that Host.Errors
/// stayed empty.
/// </summary>
public class OnboardingPauseResultsTests : GameTest
{
	/// <summary>
	/// Index of the onboarding step now showing. The first test checks it against step numbers 3 to
	/// 20 as the steps go by.
	/// </summary>
	static int Tut => GameDataScript.tutorialData.activeTutorial;
	/// <summary>
	/// Height of the first object tagged Duck, read through that object's transform, so it is only
	/// used while a round has a duck.
	/// </summary>
	static float DuckY => GameObject.FindGameObjectWithTag ("Duck").transform.position.y;
	/// <summary>
	/// Counts raises of onEndGame. The event is static, so the tests that add OnEnd also remove it.
	/// </summary>
	int ends;
	void OnEnd () => ends++;

	void Clicks (string name, int times)
	{
		for (int i = 0; i < times; i++)
			Click (name);
	}

	void Throw (int times)
	{
		for (int i = 0; i < times; i++)
			Host.Tap (new Vector2 (540, 960));
	}

	/// <summary>
	/// Half a second after the key gives the pause or menu change time to show before the next
	/// check.
	/// </summary>
	void Escape ()
	{
		Host.Key (KeyCode.Escape);
		Host.Wait (0.5f);
	}

	// a save past the onboarding and the story tutorial
	void StartOnboarded (int coins = 10, int petLevel = 0)
	{
		StartOnboarded (() => {
			GameDataScript.gameData.coins = coins;
			new GDEPetData (GDEItemKeys.Pet_Pet).level = petLevel;   // upgrade 40 at level 1
			GameDataScript.gameData.isNewDay = false;
			GameDataScript.gameData.dateLastSeen = DateTime.Today.ToString ();
		});
	}

	// a coin falls onto the player
	void DropCoin ()
	{
		// The coin is spawned 2 units above the player and given a second to fall and be picked
		// up.
		var player = GameObject.FindGameObjectWithTag ("Player");
		UnityEngine.Object.Instantiate (Scene.Named ("coin"), player.transform.position + new Vector3 (0, 2, 0), Quaternion.identity);
		Host.Wait (1f);
	}

	[Fact]
	public void OnboardingRunsStepsZeroToTwentyThenARelaunchSkipsIt ()
	{
		Start ();
		Host.Wait (1f);
		// A fresh save opens on step 0's text. The step numbers asserted below trace the
		// onboarding through to step 20.
		Assert.Contains ("tutTextField: " + LEManager.Get (LEKeys.Tut0), Screen);
		Clicks ("darkenObject", 2);
		// The first two taps on the dark overlay hand out two crates, tagged Ammo.
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("Ammo").Length);
		Click ("darkenObject");
		Assert.Equal (3, Tut);
		Swipe (-300); Swipe (300); Swipe (300);   // both crates
		Assert.Equal (4, Tut);
		Click ("darkenObject");
		// Five throws and a second's wait move the tutorial from step 4 to step 6.
		Throw (5);
		Host.Wait (1f);
		Assert.Equal (6, Tut);
		Clicks ("darkenObject", 3);
		Assert.Equal (9, Tut);
		Host.Wait (10f);                          // the round ends on the floor
		Assert.Equal (10, Tut);
		Host.Wait (2f);
		Click ("tut10Button");
		Host.Wait (1f);
		Click ("tut11Button");                    // the free pet card
		Host.Wait (3f);
		Assert.Equal (12, Tut);
		Assert.Contains ("rarityText: " + LEManager.Get (LEKeys.rare), Screen);   // a pet card
		Click ("darkenObject");
		Click ("tut13Button");
		Host.Wait (1f);
		Click ("darkenObject");
		Click ("tut15Button");                    // the pet upgrade
		Host.Wait (1.5f);
		Assert.Equal (16, Tut);
		Assert.Contains ("petLevelText: LEVEL 01", Screen);
		Clicks ("darkenObject", 3);
		Click ("tut19Button");
		Host.Wait (1f);
		Assert.Equal (20, Tut);
		Click ("tut20Button");
		Assert.True (GameDataScript.tutorialData.boadingCompleted);
		Assert.Contains ("button pauseButtonGo pressable", Screen);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("Duck"));
		Assert.Empty (Host.Errors);

		// Restart reloads from the save. The completed onboarding must not show step 0 again, and
		// the pet level bought at step 15 is kept.
		Restart ();
		Host.Wait (1f);
		Assert.DoesNotContain (LEManager.Get (LEKeys.Tut0), Screen);
		Assert.Contains ("petLevelText: LEVEL 01", Screen);
		Assert.Empty (Host.Errors);   // the unloaded scene's screens left no handlers behind
	}

	[Fact]
	public void PauseButtonStopsTimeResumeGoesOnHomeGoesToTheMenu ()
	{
		StartOnboarded ();
		Click ("lPlay");
		Click ("PlayButton");
		Click ("pauseButtonGo");
		// Sampled after pausing. Five seconds at a zero time scale must leave it unchanged, and
		// the duck must be lower once Resume is clicked.
		float y = DuckY;
		Host.Wait (5f);
		Assert.Equal (y, DuckY);
		Click ("Resume");
		Assert.True (DuckY < y);
		Click ("pauseButtonGo");
		Click ("PauseHome");
		Assert.Contains ("button PlayButton pressable", Screen);
		Assert.Null (GameObject.FindGameObjectWithTag ("Duck"));
		Assert.Equal (1f, Time.timeScale);
		// Leaving an arcade round from the pause keeps all five lives, unlike the story level in a
		// later test.
		Assert.Equal (5, GameDataScript.gameData.lifesLeft);
		Assert.Empty (Host.Errors);
	}

	// paused as the duck lands, before its results open: the replay is a fresh round that ends
	[Fact]
	public void ReplayFromThePauseStartsAfreshRoundThatEnds ()
	{
		StartOnboarded ();
		GameplayMasterScript.onEndGame += OnEnd;
		Click ("lPlay");
		Click ("PlayButton");
		// Steps one frame at a time until the first round ends, so the pause lands between the
		// duck's landing and its results.
		while (ends == 0)
			Host.Step (Host.FrameTime);
		Click ("pauseButtonGo");
		Click ("PauseReplay");
		Assert.Single (GameObject.FindGameObjectsWithTag ("Duck"));
		Assert.Single (GameObject.FindGameObjectsWithTag ("Ammo"));   // the old round's crate went
		Assert.DoesNotContain ("button Resume", Screen);
		Assert.Equal (1f, Time.timeScale);
		Host.Wait (10f);
		GameplayMasterScript.onEndGame -= OnEnd;
		// One end comes from the first round and one from the replay.
		Assert.Equal (2, ends);
		Assert.Contains ("button Replay pressable", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EscapeTogglesPauseFocusLossPausesButNotOnTheResults ()
	{
		StartOnboarded ();
		Click ("lPlay");
		Click ("PlayButton");
		Escape ();
		Assert.Contains ("button Resume pressable", Screen);
		Assert.Equal (0f, Time.timeScale);
		Escape ();
		Assert.DoesNotContain ("Resume", Screen);
		Assert.Equal (1f, Time.timeScale);
		// Losing focus mid-round opens the pause, just as Escape does.
		Host.Focus (false);
		Assert.Contains ("button Resume pressable", Screen);
		Click ("Resume");
		Host.Wait (5f);                           // the duck lands: results
		Host.Focus (false);
		Assert.DoesNotContain ("Resume", Screen);
		Escape ();                                // results: Escape goes home
		Assert.Contains ("button PlayButton pressable", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HomeFromAPausedStoryLevelCostsALifeHomeFromItsEndDoesNot ()
	{
		StartOnboarded ();
		Click ("lPlay");
		Click ("PreviousLevel");
		Click ("PlayButton");
		Click ("Level1");
		Click ("PlayLevel");
		Click ("pauseButtonGo");
		Click ("PauseHome");
		Assert.Contains ("button MapHome pressable", Screen);
		// Home from the paused story level takes one life, 5 to 4. The lost round takes another, 4
		// to 3, and StoryHome from its end takes none.
		Assert.Equal (4, GameDataScript.gameData.lifesLeft);
		Click ("Level1");
		Click ("PlayLevel");
		Host.Wait (8f);                           // lost on the floor: one life
		Assert.Equal (3, GameDataScript.gameData.lifesLeft);
		Click ("StoryHome");
		Assert.Contains ("button MapHome pressable", Screen);
		Assert.Equal (3, GameDataScript.gameData.lifesLeft);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ResultsRewardTriplesTheRoundsCoinsShareAndHomeBadge ()
	{
		// 37 coins and pet level 1 set the numbers. One dropped coin gives 38, below the upgrade's
		// 40, and the tripled reward of 3 gives exactly 40.
		StartOnboarded (coins: 37, petLevel: 1);
		Click ("lPlay");
		Click ("PlayButton");
		DropCoin ();
		Host.Wait (6f);
		Assert.Contains ("text  coinsText: 1\n", Screen);
		var badge = Scene.Named ("homeBadge");
		Assert.False (badge.activeSelf);           // 38 coins: nothing waits
		Click ("rewardPromo");
		Assert.Contains ("text  coinsText: 3\n", Screen);
		Assert.DoesNotContain ("rewardPromo", Screen);
		Assert.True (badge.activeSelf);            // 40 coins buy the upgrade
		Click ("ioSShareButton");
		Assert.Contains ("score", UM_ShareUtility.LastMessage);
		// The share must carry the game stage's mapScreen texture itself.
		Assert.Same (Scene.GameStage.GetComponent<GameplayMasterScript> ().mapScreen, UM_ShareUtility.LastTexture);
		Restart ();
		Assert.Equal (40, GameDataScript.Coins);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void OneEndPerRoundAndReplayOrHomeStartAfresh ()
	{
		StartOnboarded ();
		GameplayMasterScript.onEndGame += OnEnd;
		Click ("lPlay");
		Click ("PlayButton");
		// startDuck is changed before it is copied below, so the copy drops no coins either and
		// the only coin is the dropped one.
		Scene.Named ("startDuck").GetComponent<DuckScript> ().coinChance = 0;   // coins only from DropCoin
		var duck = UnityEngine.Object.Instantiate (Scene.Named ("startDuck"), new Vector3 (2, 7, 0), Quaternion.identity);
		// Without its start force the extra duck falls straight from (2, 7). Two ducks then land
		// in one round, yet only one end may be counted.
		duck.GetComponent<DuckScript> ().applyInitForce = false;
		DropCoin ();
		Host.Wait (20f);                          // two ducks land; later spawns are dropped
		Assert.Equal (1, ends);
		Assert.Null (GameObject.FindGameObjectWithTag ("Duck"));
		Click ("rewardPromo");
		Assert.Contains ("text  coinsText: 3\n", Screen);
		Click ("Replay");
		DropCoin ();
		Throw (4);
		// After Replay come one dropped coin and four throws. The result must count this round's
		// coin alone and offer the reward again.
		Host.Wait (8f);
		Assert.Equal (2, ends);
		Assert.DoesNotContain ("scoreText: 0", Screen);
		Assert.Contains ("text  coinsText: 1\n", Screen);             // this round's coins only
		Assert.Contains ("button rewardPromo pressable", Screen);   // once per result
		Click ("homeBtnGo");
		int coins = GameDataScript.Coins;
		Click ("FreeCoins");                      // the menu's video: 50, no round coins
		Assert.Equal (coins + 50, GameDataScript.Coins);
		Click ("PlayButton");
		// A new round started from the menu begins with a score of 0.
		Assert.Contains ("text  scoreTextMesh: 0", Screen);
		Assert.Empty (Host.Errors);
		GameplayMasterScript.onEndGame -= OnEnd;
	}
}
