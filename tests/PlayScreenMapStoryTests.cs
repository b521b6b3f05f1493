/*
 * Checks the play screen's four fields, the story map with its stars and locks, the pre-level
 * overlay, running out of lives, and the seven stories. Menu starts from a save with currentLevel
 * at -1 plus any extra preparation, and Map then opens the map through lPlay and PlayButton.
 * Progress writes the level records the map shows. Obj finds only active objects, so a null result
 * means hidden.
 */
using System;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the play screen, the story map, the pre-level overlay and the stories
public class PlayScreenMapStoryTests : GameTest
{
	// a save past the onboarding and its story tip, on the play screen's story field
	void Menu (Action prepare = null)
	{
		StartOnboarded (() => {
			GameDataScript.gameData.currentLevel = -1;
			prepare?.Invoke ();
		});
	}

	void Map (Action prepare = null)
	{
		Menu (prepare);
		Click ("lPlay");
		Click ("PlayButton");
	}

	// levels 1..n played with stars in all (each 1..3), the next one unlocked
	static void Progress (int n, int stars, bool storiesWatched = true)
	{
		var levels = GameDataScript.levelsdata;
		for (int i = 0; i < n; i++) {
			// Every level gets one star, and the extra stars - n go two at a time from level 1
			// upward, capped at 3. For n 10 and stars 12, the extra 2 make level 1 a 3 and the
			// rest stay at 1, summing to 12. With fewer than n stars every level still gets 1.
			levels.lvl[i].starRating = Math.Min (3, 1 + Math.Max (0, (stars - n) - 2 * i));
			levels.lvl[i].completed = true;
		}
		// Opens the next level, but never past level 60.
		levels.highestUnlocked = Math.Min (n + 1, 60);
		// All seven story flags are set alike; passing false lets a test make the reached story
		// play.
		for (int i = 0; i < 7; i++)
			levels.storiesWatched[i] = storiesWatched;
		levels.Set_storiesWatched ();
	}

	static GameObject Obj (string path) => GameObject.Find (path);   // active ones only

	[Fact]
	public void PlayScreenCyclesAllFourFieldsWithScoresAndBoards ()
	{
		Menu (() => {
			var g = GameDataScript.gameData;
			g.highscore = 12; g.highscore2 = 34; g.highscore3 = 56;
			g.level2unlocked = g.level3unlocked = true;
		});
		Click ("lPlay");
		// The fields go Story, MEADOWS, BLIZZARD, INFERNO and then wrap back to Story, which has
		// no highscore. PreviousLevel from Story wraps to INFERNO.
		Assert.Contains ("modeText: Story mode", Screen);
		foreach (var field in new[] { "MEADOWS: 12", "BLIZZARD: 34", "INFERNO: 56" }) {
			Click ("NextLevel");
			var s = field.Split (": ");
			Assert.Contains ("LevelText: " + s[0], Screen);
			Assert.Contains ("HighScoreText: Highscore: " + s[1], Screen);
			Assert.Contains ("button PlayButton pressable", Screen);
		}
		Click ("NextLevel");
		Assert.Contains ("modeText: Story mode", Screen);
		Assert.DoesNotContain ("HighScoreText", Screen);
		Click ("PreviousLevel");
		Assert.Contains ("LevelText: INFERNO", Screen);

		// The first Leaderboards click only signs in. The second click, and Achievements, then log
		// their lists.
		Click ("Leaderboards");   // connects first
		Assert.Contains ("[game services] signed in", Log);
		Assert.DoesNotContain (Log, l => l.Contains ("leaderboards:"));
		Click ("Leaderboards");
		Click ("Achievements");
		Assert.Contains ("[game services] leaderboards:", Log);
		Assert.Contains (Log, l => l.StartsWith ("[game services] achievements:"));
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void LockedFieldsShowTheirUnlockTextAndAreNotKept (bool unlocked)
	{
		Menu (() => {
			GameDataScript.gameData.level2unlocked = GameDataScript.gameData.level3unlocked = unlocked;
			GameDataScript.gameData.newLevelUnlocked = 2;
		});
		Click ("lPlay");
		Click ("NextLevel");
		Click ("NextLevel");
		// While the fields are locked, the Play button gives way to unlock text naming story level
		// 20 or 40.
		Assert.Equal (unlocked, Screen.Contains ("button PlayButton"));
		Assert.Equal (!unlocked, Screen.Contains ("LevelUnlockText: Finish story level 20 to unlock Blizzard."));
		Click ("NextLevel");
		Assert.Equal (unlocked, Screen.Contains ("button PlayButton"));
		Assert.Equal (!unlocked, Screen.Contains ("LevelUnlockText: Finish story level 40 to unlock Inferno."));
		Assert.Equal (unlocked ? 0 : 2, GameDataScript.gameData.newLevelUnlocked);   // the badge of the field seen

		Restart ();   // the last field that could be played is kept
		Click ("lPlay");
		// Inferno is kept when it was playable; when it is locked, the play screen falls back to
		// Meadows.
		Assert.Contains ("LevelText: " + (unlocked ? "INFERNO" : "MEADOWS"), Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void StoryTipLeavesThePlayScreenOnStoryWhereNextGoesToMeadows ()
	{
		Menu (() => {
			GameDataScript.gameData.currentLevel = 0;   // after the onboarding's round
			// An unfinished step 23 with currentLevel 0 brings up the story tip on the play
			// screen.
			GameDataScript.tutorialData.tuts[23].done = false;
		});
		Assert.Contains ("tutTextField: Story mode is open!", Screen);
		Click ("darkenObject");
		Assert.Contains ("modeText: Story mode", Screen);
		Click ("NextLevel");
		Assert.Contains ("LevelText: MEADOWS", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MapShowsStonesStarsAndLocksAndGoesHome ()
	{
		Map (() => Progress (10, 12));
		var s = Screen;
		// Progress opens level 11, but the first star lock wants 15 stars, so the level stays off
		// the map and 12/15 is shown.
		Assert.Contains ("button Level10 pressable", s);
		Assert.DoesNotContain ("button Level11", s);   // held back by the first lock
		Assert.Contains ("starsText: 12/15", s);
		// From Progress, level 1 got 3 stars and level 10 only 1.
		Assert.NotNull (Obj ("Stone1/Star3GO"));
		Assert.Null (Obj ("Stone10/Star2GO"));
		Assert.NotNull (Obj ("Stone10/Star1GO"));

		Click ("MapHome");
		Assert.Contains ("button PlayButton pressable", Screen);
		Click ("PlayButton");
		// Escape from the map goes back to the play screen, as MapHome does.
		Host.Key (KeyCode.Escape);
		Host.Wait (0.5f);
		Assert.Contains ("button PlayButton pressable", Screen);
		Assert.DoesNotContain ("button MapHome", Screen);
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (10, 14, false)]
	[InlineData (10, 15, true)]
	[InlineData (20, 34, false)]
	[InlineData (20, 35, true)]
	[InlineData (30, 64, false)]
	[InlineData (30, 65, true)]
	[InlineData (40, 99, false)]
	[InlineData (40, 100, true)]
	[InlineData (50, 139, false)]
	[InlineData (50, 140, true)]
	public void StarLockHoldsBackTheNextLevelUntilEnoughStars (int played, int stars, bool open)
	{
		// Each case sits at the star lock after levels 10 to 50, either one star short or exactly
		// on it. Totals of 15, 35, 65, 100 and 140 stars open the next level.
		Map (() => Progress (played, stars));
		// A short count also pulls highestUnlocked back from played + 1 to played.
		Assert.Equal (open ? played + 1 : played, GameDataScript.levelsdata.highestUnlocked);
		Assert.Equal (open, Screen.Contains ("button Level" + (played + 1) + " pressable"));
		// Short of the lock, the counter reads the stars over the required count, as 14/15. Once
		// the lock is met, it no longer reads the count over itself.
		Assert.Equal (!open, Screen.Contains ("starsText: " + stars + "/" + (stars + (open ? 0 : 1))));
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (11, "0000")]
	[InlineData (12, "0112")]
	public void InterstitialShowsEverySecondPlayPastLevel11 (int highest, string adsAfterEachPlay)
	{
		Map (() => {
			Progress (11, 22);
			GameDataScript.levelsdata.highestUnlocked = highest;
		});
		// Log keeps growing, so each digit is the running total of ads shown so far. 0112 means
		// ads after the second and fourth plays, and there are none while highestUnlocked is 11.
		string seen = "";
		for (int i = 0; i < 4; i++) {
			Click ("Level11");
			Click ("PlayLevel");
			Click ("pauseButtonGo");
			Click ("PauseHome");   // back on the map
			seen += Log.Count (l => l.StartsWith ("[ads] showing ad video"));
		}
		Assert.Equal (adsAfterEachPlay, seen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PreLevelOverlayShowsTheLevelAndPlaysIt ()
	{
		Map (() => {
			Progress (11, 22);
			// Level 12's record holds 2 stars, so the overlay shows two of three. The cans count
			// comes from foodCans.
			GameDataScript.levelsdata.lvl[11].starRating = 2;
			GameDataScript.gameData.foodCans = 7;
		});
		Click ("Level12");   // a timed level with two abilities, played for 2 stars
		var s = Screen;
		Assert.Contains ("levelText: Level 12", s);
		Assert.Contains ("levelDescription: Keep every duck in the air until the time runs out.", s);
		Assert.Contains ("cansCountText: x7", s);
		Assert.DoesNotContain ("noPetsText", s);
		Assert.Equal ("Mode_timed", Obj ("preLevelOverlayGO/gameModeImage").GetComponent<Image> ().sprite.name);
		// Each icon or star gives T when active and F when hidden, so TTFF means Catch and Collect
		// only.
		Assert.Equal ("TTFF", string.Concat (new[] { "Catch", "Collect", "Fart", "Shoot" }.Select (a => Obj ("abilitiesGO/" + a + "Icon") != null ? "T" : "F")));
		Assert.Equal ("TTF", string.Concat (new[] { 1, 2, 3 }.Select (i => Obj ("preLevelOverlayGO/Star" + i + "GO") != null ? "T" : "F")));

		Click ("CloseOverlay");
		Assert.DoesNotContain ("PlayLevel", Screen);
		Click ("Level1");   // no pets in the first levels
		Assert.Contains ("noPetsText: No pets allowed in this level", Screen);
		// Level 1 takes no pets, so the abilities group is hidden.
		Assert.Null (Obj ("abilitiesGO"));
		Click ("PlayLevel");
		Assert.True (Scene.GameStage.activeSelf);
		Assert.False (Scene.MapStage.activeSelf);
		Assert.Equal (GameDataScript.SubGameModes.score, GameDataScript.subGameMode);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlayWithoutLivesOpensTheHeartsShopInstead ()
	{
		Map (() => Progress (1, 1));
		for (int i = 0; i < 6; i++) {   // five levels left paused cost the five lives
			Click ("Level1");
			Click ("PlayLevel");
			if (i < 5) {
				Click ("pauseButtonGo");
				Click ("PauseHome");
			}
		}
		// The sixth Play finds no lives left and opens the hearts shop, leaving the map up and the
		// game stage off.
		Assert.Contains ("heartsAmountText: 0", Screen);
		Assert.Contains ("shopTypeText: HEARTS-SHOP", Screen);
		Assert.False (Scene.GameStage.activeSelf);
		Assert.True (Scene.MapStage.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FirstStoryPlaysToItsEndOnceOnAFreshMap ()
	{
		// With no preparation, a fresh map with no story watched opens story 1.
		Map ();
		Assert.Contains ("SQUID!!!", Screen);
		Assert.Contains ("tagged HeadMesh C_Head_3", Screen);
		Click ("TextBubble");
		Assert.Contains ("KEEP THEM UP!", Screen);
		Assert.Contains ("tagged HeadMesh C_Head_2", Screen);
		Assert.Null (Obj ("scrollrect/playerMap"));   // the map's player hides
		Click ("TextBubble");
		// The story is saved as watched once its last dialog shows, before that dialog is
		// dismissed.
		Assert.True (GameDataScript.levelsdata.storiesWatched[0]);
		Click ("TextBubble");
		Assert.DoesNotContain ("TextBubble", Screen);
		Assert.NotNull (Obj ("scrollrect/playerMap"));

		// After a restart the watched story does not play again.
		Restart ();
		Click ("lPlay");
		Click ("PlayButton");
		Assert.DoesNotContain ("TextBubble", Screen);
		Assert.Empty (Host.Errors);
	}

	// levels played, the story of the level reached (0: none) and its pet's skin (-1: none);
	// level 60's story waits until it is completed
	[Theory]
	[InlineData (10, 2, 3)]
	[InlineData (20, 3, 2)]
	[InlineData (30, 4, 8)]
	[InlineData (40, 5, -1)]
	[InlineData (50, 6, 6)]
	[InlineData (60, 7, -1)]
	[InlineData (59, 0, 0)]
	public void ReachedLevelsStoryPlaysWithItsPetAndIsSavedAsWatched (int played, int story, int petSkin)
	{
		Map (() => Progress (played, 3 * played, false));
		if (story == 0) {
			Assert.DoesNotContain ("TextBubble", Screen);
			return;
		}
		// Dialog counts of stories 1 to 7, picked by the story number.
		var dialogs = new[] { 3, 5, 5, 6, 3, 5, 6 }[story - 1];
		string pet = null;
		for (int i = 1; i <= dialogs; i++) {
			// Keeps the last pet sprite seen across the dialogs; a dialog without the pet leaves
			// pet unchanged.
			pet = Obj ("Story" + story + "/storyPetGO")?.GetComponent<SpriteRenderer> ().sprite.name ?? pet;
			// The watched flag must stay false until the last dialog appears.
			Assert.Equal (i == dialogs, GameDataScript.levelsdata.storiesWatched[story - 1]);
			Click ("TextBubble");
		}
		// Pet skin k shows as Animal_ followed by k + 1, so skin 3 gives Animal_4.
		Assert.Equal (petSkin < 0 ? null : "Animal_" + (petSkin + 1), pet);
		Assert.DoesNotContain ("TextBubble", Screen);
		Assert.Empty (Host.Errors);
	}
}
