using System;
using System.Linq;
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;
using Xunit;

// The arcade round and the abilities in a round.
public class ArcadeAbilityTests : GameTest
{

	/// <summary>
	/// Null when no object has the tag, which is how the test after FetchCrate sees the crate was
	/// taken.
	/// </summary>
	static GameObject Find (string tag) => GameObject.FindGameObjectWithTag (tag);
	static int Ducks => GameObject.FindGameObjectsWithTag ("Duck").Length;
	static PetScript Pet => Scene.GameStage.transform.Find ("pet").GetComponent<PetScript> ();
	static float PlayerX => Find ("Player").transform.position.x;

	/// <summary>
	/// (540, 960) is the screen's centre, the same point GameTest.Swipe starts from; the wait lets
	/// the throw and its result show before the next check.
	/// </summary>
	void Tap (float wait = 0.8f)
	{
		Host.Tap (new Vector2 (540, 960));
		Host.Wait (wait);
	}

	// the player runs to the crate's lane
	void FetchCrate ()
	{
		float x = Find ("Ammo").transform.position.x;
		// Each step is a 300 px swipe toward the crate and a half-second wait, repeated until the
		// player is within 0.1 of the crate's x.
		while (Math.Abs (PlayerX - x) > 0.1f) {
			Swipe (x < PlayerX ? -300 : 300);
		}
	}

	[Fact]
	public void ArcadeRoundPlaysFromThePlayScreenToTheResults ()
	{
		StartOnboarded ();
		// Signing in here makes the round's score reach the board instead of being dropped.
		Click ("Leaderboards");   // signs in
		Click ("PlayButton");
		Assert.Contains ("scoreTextMesh: 0", Screen);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Ammo"));
		Assert.NotEqual (PlayerX, Find ("Ammo").transform.position.x);   // off the player's lane
		Tap ();
		Assert.Contains ("scoreTextMesh: 1", Screen);
		Assert.Contains ("text  scoreTextLabel: +1", Screen);
		// Ammo starts at 50 and one throw costs 1; the crate adds 20, so 49 becomes 69, and the
		// bar's height is ammo over the maximum of 100, 0.69.
		Assert.Equal (49, GameplayMasterScript.Ammo);
		FetchCrate ();
		Assert.Null (Find ("Ammo"));
		Assert.Equal (69, GameplayMasterScript.Ammo);
		Assert.Equal (0.69f, Scene.Named ("ammoBar").transform.localScale.y, 3);
		Host.Wait (8f);   // the duck reaches the floor
		Assert.Contains ("scoreText: 1", Screen);
		Assert.Contains ("button Replay pressable", Screen);
		Assert.Equal (1, GameDataScript.gameData.highscore);
		Assert.Contains ("[game services] score 1 submitted to meadows", Log);
		Click ("homeBtnGo");
		Assert.Contains ("HighScoreText: " + LEManager.Get (LEKeys.highscore) + " 1", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AHitScoresTwoInTheMiddleAndOneAtTheEdgeAndItsCoinCounts ()
	{
		StartOnboarded ();
		Click ("PlayButton");
		var duck = Find ("Duck");
		duck.GetComponent<DuckScript> ().coinChance = 1f;   // every hit drops a coin
		// Right under the player scores 2; 0.7 to the side counts as the edge and scores 1, so the
		// total is 3.
		duck.transform.position = new Vector3 (PlayerX, 1f, 0);
		Tap ();
		Assert.Contains ("scoreTextMesh: 2", Screen);
		Assert.Contains ("scoreTextLabel: +2", Screen);
		duck.transform.position = new Vector3 (PlayerX + 0.7f, 1f, 0);
		Tap (1.5f);   // its coin falls onto the player; the next one beside it
		Assert.Contains ("scoreTextMesh: 3", Screen);
		Assert.Contains ("coinsText: 11", Screen);
		Host.Wait (8f);
		Assert.Contains ("scoreText: 3", Screen);
		// The trailing newline keeps this from matching the in-round "coinsText: 11"; the results
		// show only the coin won this round, while the total is 11.
		Assert.Contains ("coinsText: 1\n", Screen);
		Assert.Equal (11, GameDataScript.Coins);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AmmoStaysInItsRangeWarnsAndShowsTheOutOfAmmoTutorialOnce ()
	{
		StartOnboarded ();
		Click ("PlayButton");
		GameplayMasterScript.Ammo = 95;
		FetchCrate ();
		Assert.Equal (100, GameplayMasterScript.Ammo);   // the crate's 20 clamp at the maximum
		GameplayMasterScript.Ammo = 2;
		// A short wait lets the game notice the new value before the warning is checked.
		Host.Wait (0.1f);
		Assert.Contains ("lowAmmoText: " + LEManager.Get (LEKeys.lowammo), Screen);
		Tap (0.1f);
		Tap (0.1f);
		Assert.Equal (0, GameplayMasterScript.Ammo);
		Assert.Contains (LEManager.Get (LEKeys.outOfAmmo), Screen);
		Assert.Contains ("tutTextField: " + LEManager.Get (LEKeys.Tut14), Screen);
		// The out-of-ammo tutorial pauses the round until its dark overlay is pressed.
		Assert.Equal (0f, Time.timeScale);
		Host.Wait (1f);
		Click ("darkenObject");
		Assert.Equal (1f, Time.timeScale);
		int balls = GameObject.FindGameObjectsWithTag ("Snowball").Length;
		Tap (0.1f);   // no ammo, no throw
		Assert.Equal (balls, GameObject.FindGameObjectsWithTag ("Snowball").Length);
		Assert.Equal (0, GameplayMasterScript.Ammo);
		GameplayMasterScript.Ammo = 20;
		Host.Wait (0.1f);
		Assert.DoesNotContain ("lowAmmoText", Screen);
		GameplayMasterScript.Ammo = 0;
		// Running out a second time shows the message but not the tutorial, and time keeps
		// running.
		Host.Wait (0.5f);
		Assert.Contains (LEManager.Get (LEKeys.outOfAmmo), Screen);
		Assert.DoesNotContain ("tutTextField", Screen);   // once only
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (0, 1, "meadows")]
	[InlineData (1, 2, "blizzard")]
	[InlineData (2, 3, "inferno")]
	public void EachFieldHasItsScheduleHighScoreAndBoard (int field, int ducksAfter2s, string board)
	{
		// Both other fields are unlocked so currentLevel can pick any of the three.
		StartOnboarded (() => {
			GameDataScript.gameData.level2unlocked = true;
			GameDataScript.gameData.level3unlocked = true;
			GameDataScript.gameData.currentLevel = field;
		});
		Click ("PlayButton");
		Host.Wait (2.2f);
		// The fields spawn at different rates: after 2.2 s field 0 has one duck, field 1 two and
		// field 2 three.
		Assert.Equal (ducksAfter2s, Ducks);
		Assert.True (Scene.Named ("level" + field + "Assets").activeSelf);
		Tap ();
		Host.Wait (10f);
		Assert.Contains ("scoreText: 1", Screen);
		Assert.True (Scene.Named ("newHighScoreText").activeSelf);
		// The first round is played signed out, so its score only lands in the field's own
		// high-score slot.
		Assert.Contains ("[game services] not signed in, score 1 for " + board + " dropped", Log);
		int[] scores = { GameDataScript.gameData.highscore, GameDataScript.gameData.highscore2, GameDataScript.gameData.highscore3 };
		Assert.Equal (Enumerable.Range (0, 3).Select (i => i == field ? 1 : 0), scores);
		// signed in, a round that scores less keeps and submits the best one
		Click ("homeBtnGo");
		Click ("Leaderboards");
		Click ("PlayButton");
		Host.Wait (10f);
		Assert.Contains ("scoreText: 0", Screen);
		Assert.False (Scene.Named ("newHighScoreText").activeSelf);
		// After the reload the saved best is still 1, and the signed-in round submitted that best,
		// not its own 0.
		Restart ();
		scores = new[] { GameDataScript.gameData.highscore, GameDataScript.gameData.highscore2, GameDataScript.gameData.highscore3 };
		Assert.Equal (1, scores[field]);
		Assert.Contains ("[game services] score 1 submitted to " + board, Log);
		Assert.Empty (Host.Errors);
	}

	// pet level 10: Catch (reload 12.5 s) and Collect (55 s) unlocked by the pet screen
	void ReadyWithPet (bool chargeTutDone)
	{
		// The pet's level and the charge tutorial's done flag are written before the save, so the
		// relaunch starts with them.
		StartOnboarded (() => {
			new GDEPetData (GDEItemKeys.Pet_Pet).level = 10;
			GameDataScript.tutorialData.tuts[22].done = chargeTutDone;
		});
	}

	// plays as a player does: runs under the lowest duck and throws as it comes down
	void KeepUp (float seconds)
	{
		var player = Find ("Player").GetComponent<Player> ();
		// Counts unscaled time, so the loop still ends when a tutorial has set the time scale to
		// 0.
		for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end;) {
			var low = GameObject.FindGameObjectsWithTag ("Duck").OrderBy (d => d.transform.position.y).FirstOrDefault ();
			if (low != null) {
				float x = low.transform.position.x;
				// Lanes are numbered 1 to 4 while laneX is indexed from 0: a duck nearest laneX[2]
				// gives lane 3.
				int lane = 1 + Enumerable.Range (0, 4).OrderBy (i => Math.Abs (player.laneX[i] - x)).First ();
				// Swipes one lane toward the duck, and throws only once it is under the player and
				// below y 0.
				if (lane != player.tilePosition)
					Host.Swipe (new Vector2 (540, 960), new Vector2 (lane < player.tilePosition ? 240 : 840, 960));
				else if (low.transform.position.y < 0)
					Host.Tap (new Vector2 (540, 960));
			}
			Host.Wait (0.2f);
		}
	}

	[Fact]
	public void AnAbilityChargesThenSendsThePetForItsActiveTime ()
	{
		ReadyWithPet (false);
		Click ("PlayButton");
		// The 12.5 s reload shows as 00:12 and the 55 s one as 00:55.
		Assert.Contains ("abiltyTimerGo: 00:12", Screen);
		Assert.Contains ("abiltyTimerGo: 00:55", Screen);
		KeepUp (12.5f);   // charged: the charge tutorial stops the round
		Assert.Contains ("tutTextField: " + LEManager.Get (LEKeys.Tut13), Screen);
		Assert.Equal (0f, Time.timeScale);
		Click ("tut22Button");   // selects Catch
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		KeepUp (7f);
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		// Past 8.5 s the 8 s active time is over, so the pet returns to None and the timer starts
		// again from 00:1x.
		KeepUp (1.5f);   // the active time (8 s) is over: it charges again
		Assert.Equal (PetScript.PetBehaviors.None, Pet.behavior);
		Assert.Contains ("abiltyTimerGo: 00:1", Screen);
		Assert.True (GameDataScript.tutorialData.tuts[22].done);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ArcadeAbilitiesWaitForTheChargeAndStayLockedUntilUnlocked ()
	{
		ReadyWithPet (true);
		Click ("PlayButton");
		// Both clicks must find a pressable button, yet neither starts anything: Shoot is locked
		// and Catch is not charged.
		Click ("Shoot");   // locked below level 30
		Click ("Catch");   // still charging
		Assert.False (Scene.GameStage.transform.Find ("ingameCanvas/abilityManager/Shoot/borderImage").gameObject.activeSelf);
		Assert.Equal (PetScript.PetBehaviors.None, Pet.behavior);
		KeepUp (12f);
		// With the charge tutorial already done, the selected ability fires itself as soon as it
		// charges, and the round does not pause.
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);   // fires once charged, no tutorial
		Assert.Equal (1f, Time.timeScale);
		KeepUp (9f);
		Assert.Equal (PetScript.PetBehaviors.None, Pet.behavior);
		KeepUp (12.5f);   // still selected: fires again
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		Assert.Empty (Host.Errors);
	}

	// story level 11 (Catch and Collect allowed) with these cans
	void StoryLevel11 (int cans)
	{
		StartOnboarded (() => {
			// A currentLevel of -1 puts the play screen in story mode.
			GameDataScript.gameData.currentLevel = -1;
			GameDataScript.gameData.foodCans = cans;
			GameDataScript.levelsdata.highestUnlocked = 11;
			for (int i = 0; i < 7; i++)
				GameDataScript.levelsdata.storiesWatched[i] = true;
			// storiesWatched is the data object's own copy, so only this call stores the changed
			// list as the saved value that the following Save writes.
			GameDataScript.levelsdata.Set_storiesWatched ();
		});
		Click ("PlayButton");
		Click ("Level11");
		Click ("PlayLevel");
	}

	[Fact]
	public void StoryAbilitiesCostCansAndTooFewOpenTheFoodShop ()
	{
		StoryLevel11 (1);
		Click ("Fart");      // not allowed here: costs nothing
		Assert.Equal (1, GameDataScript.gameData.foodCans);
		Click ("Catch");     // costs the last can
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		// A second click on an ability that is already on costs no can and opens no shop.
		Click ("Catch");     // already on: no charge
		Assert.DoesNotContain ("FOOD", Screen);
		Host.Wait (3f);
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		// With no cans left the game pauses and opens the food shop over the round, while Catch
		// stays on.
		Click ("Collect");   // no cans left
		Assert.Equal (0f, Time.timeScale);
		Assert.Contains ("button Resume pressable", Screen);
		Assert.Contains ("shopTypeText: FOOD-SHOP", Screen);
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		// The analytics hit names the mode, the ability and the story level.
		Assert.Contains ("UseAbility/Story/Catch/11", string.Join ("\n", Log));
		Restart ();
		Assert.Equal (0, GameDataScript.gameData.foodCans);
		Assert.Empty (Host.Errors);
	}

	// bought again while it recharges (1 s in a story level), it fires once charged
	[Fact]
	public void AStoryAbilityBoughtWhileItRechargesFiresOnceCharged ()
	{
		StoryLevel11 (2);
		Click ("Catch");
		KeepUp (7.8f);       // its active time (8 s) is over
		Assert.Equal (PetScript.PetBehaviors.None, Pet.behavior);
		// The click buys Catch again during its one-second recharge; it fires once charged,
		// spending the second can.
		Assert.True (Host.Click ("Catch"));
		KeepUp (1.5f);
		Assert.Equal (PetScript.PetBehaviors.Catch, Pet.behavior);
		Assert.Equal (0, GameDataScript.gameData.foodCans);
	}

	// a drag up is one swipe, however many frames it is held
	[Fact]
	public void AnUpwardDragIsOneSwipe ()
	{
		int ups = 0;
		swipeDetection.swipeUp up = () => ups++;
		StartOnboarded ();
		Click ("PlayButton");
		// Subscribed only after the round starts; one held 300 px drag upward must raise onSwipeUp
		// exactly once.
		swipeDetection.onSwipeUp += up;
		Host.Swipe (new Vector2 (540, 960), new Vector2 (540, 1260));
		swipeDetection.onSwipeUp -= up;
		Assert.Equal (1, ups);
	}
}
