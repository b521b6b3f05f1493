using System;
using System.Linq;
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryRoundLivesTests : GameTest
{
	static readonly Vector2 Centre = new Vector2 (540, 960);

	// a save past the onboarding with levels up to `unlocked` open, written before the launch
	void Prepare (int unlocked, string more = "")
	{
		UnityEngine.Random.InitState (7);
		StartWithSave (", \"Levels.highestUnlocked\": " + unlocked + more);
	}

	// menu -> play screen (story page) -> map -> stone -> pre-level overlay -> play
	void OpenLevel (int n)
	{
		OpenMap ();
		Click ("Level" + n);
		Assert.True (Host.Click ("PlayLevel"));
	}

	void OpenMap ()
	{
		Click ("lPlay");
		Click ("PreviousLevel");
		Click ("PlayButton");
	}

	static GameObject Find (string path) => GameObject.Find (path);
	static GameplayMasterScript Game => Find ("GameStage").GetComponent<GameplayMasterScript> ();
	static GDELevelData Lvl (int n) => GameDataScript.levelsdata.lvl[n - 1];

	// x of a duck once it falls to y, with the side borders turning it back
	static Vector2 Ahead (Vector2 p, Vector2 v, float t)
	{
		for (float s = 0; s < t; s += 0.02f) {
			v.y = Math.Max (v.y - 9.81f * 0.02f, -4f);
			p += v * 0.02f;
			if (Math.Abs (p.x) > 3.7f)
				v.x = -v.x;
		}
		return p;
	}

	// plays as a player would: runs under the lowest duck (or a coin while there is time) and throws
	// so that the ball meets the duck near the lane's middle; `high` throws only at ducks up high
	void Play (Func<bool> done, float seconds, bool high = false)
	{
		var player = Find ("Player").GetComponent<Player> ();
		float until = Time.unscaledTime + seconds;
		while (!done () && Time.unscaledTime < until) {
			var ducks = GameObject.FindGameObjectsWithTag ("Duck");
			if (ducks.Length == 0 || !player.gameObject.activeInHierarchy) {
				Host.Step (Host.FrameTime);
				continue;
			}
			var duck = ducks.OrderBy (d => d.transform.position.y).First ();
			Vector2 p = duck.transform.position, v = duck.GetComponent<Rigidbody2D> ().velocity;
			float tx = p.y > -3f ? Ahead (p, v, 3f).x : p.x;
			for (float s = 0; s < 3f; s += 0.05f)
				if (Ahead (p, v, s).y < -3f) {
					tx = Ahead (p, v, s).x;
					break;
				}
			var pick = GameObject.FindGameObjectWithTag ("Coin") ?? GameObject.FindGameObjectWithTag ("Ammo");
			if (pick != null && p.y > 1f && (v.y > 0 || p.y > 4f))
				tx = pick.transform.position.x;
			// feed: hit the duck off-centre so that it flies toward the sweet
			var sweet = GameObject.FindGameObjectWithTag ("Sweet");
			float aim = sweet == null ? 0 : Math.Sign (sweet.transform.position.x - tx);
			tx -= aim;
			int lane = 1 + Enumerable.Range (0, 4).OrderBy (i => Math.Abs (player.laneX[i] - tx)).First ();
			float lx = player.laneX[player.tilePosition - 1];
			// where the ball would meet the duck
			Vector2 meet = p;
			for (float s = 0; s < 1f; s += 0.02f) {
				meet = Ahead (p, v, s);
				if (Vector2.Distance (meet, new Vector2 (lx, -5.92f + 15f * s)) < 1.3f)
					break;
			}
			float off = Math.Abs (meet.x - lx);
			bool fall = v.y < 0 && GameObject.FindGameObjectWithTag ("Snowball") == null;
			if (lane != player.tilePosition && (p.y > -4f || off > 1.2f))
				Host.Swipe (Centre, Centre + new Vector2 (lane > player.tilePosition ? 300 : -300, 0));
			else if (high && p.y > 3.5f && meet.y > 4f && off < 1.2f && GameObject.FindGameObjectWithTag ("Snowball") == null)
				Host.Tap (Centre);
			else if (fall && aim != 0 && p.y < 2.5f && Math.Sign (meet.x - lx) == aim && off < 1.28f)
				Host.Tap (Centre);
			else if (fall && p.y < 0.5f && ((off < 0.3f && aim == 0) || (p.y < -3f && off < 1.28f)))
				Host.Tap (Centre);
			else
				Host.Step (Host.FrameTime);
		}
	}

	bool Shown (string name) => Find (name) != null;

	[Theory]
	[InlineData (1)] // score
	[InlineData (2)] // timed
	[InlineData (3)] // acc
	[InlineData (4)] // coins
	[InlineData (6)] // fly: free-mode ducks
	[InlineData (7)] // feed: sweets
	public void EachMissionIsSolvedThenTheRoundEndsOnTheFloor (int n)
	{
		Prepare (7);
		OpenLevel (n);
		var game = Game;
		Assert.Contains ("scoreTextMesh: 0", Screen);
		Play (() => Shown ("levelCheckmark"), 200, Lvl (n).type == "fly");
		Assert.True (Shown ("levelCheckmark"), "score " + game.score + Screen);
		Host.Step (Host.FrameTime);
		Assert.Equal (Math.Min (1f, game.score / (float)Lvl (n).starScore3), Find ("starBarFillGO").GetComponent<Image> ().fillAmount, 3);
		Assert.Equal (game.score >= Lvl (n).starScore1, Find ("Star1").transform.GetChild (1).gameObject.activeSelf);
		Host.Wait (60);
		Assert.Contains ("congratsText: " + LEManager.Get (LEKeys.congratulation), Screen);
		Assert.Empty (Host.Errors);
	}

	// once every fly duck has flown off, one falls again and its landing ends the won round
	[Fact]
	public void AFlyRoundGoesOnAfterEveryDuckFlewOff ()
	{
		Prepare (7);
		OpenLevel (6);
		float end = Time.time + Lvl (6).duckSpawns.Max () + 1;
		while (Time.time < end) {
			foreach (var duck in GameObject.FindGameObjectsWithTag ("Duck"))
				duck.transform.position = new Vector3 (0, 11, 0);   // bounced off the top
			Host.Step (Host.FrameTime);
		}
		Assert.False (Shown ("ducksCountTextFly"));
		Host.Wait (30);
		Assert.Contains ("congratsText: " + LEManager.Get (LEKeys.congratulation), Screen);
		Assert.True (Lvl (6).completed);
	}

	// coins caught together past the goal still solve the coin mission
	[Fact]
	public void CoinsCaughtInOneFramePastTheGoalSolveTheMission ()
	{
		Prepare (7);
		OpenLevel (4);
		var player = Find ("Player").transform.position;
		for (int i = 0; i <= Lvl (4).coinsGoal; i++)
			UnityEngine.Object.Instantiate (Scene.Named ("coin"), player + new Vector3 (0, 2, 0), Quaternion.identity);
		Host.Wait (1f);
		Assert.True (Shown ("levelCheckmark"));
	}

	// a duck hit while it touches a side border stays in the field
	[Fact]
	public void ADuckHitAtTheSideBorderStaysInTheField ()
	{
		Prepare (1);
		OpenLevel (1);
		for (int i = 0; i < 2; i++)
			Host.Swipe (Centre, Centre + new Vector2 (300, 0));   // to the right lane (3.46)
		var duck = GameObject.FindGameObjectWithTag ("Duck");
		duck.transform.position = new Vector3 (3.75f, -2.5f, 0);   // touching the right border
		Host.Step (Host.FrameTime);
		Host.Tap (Centre);
		Host.Wait (0.5f);
		Assert.Equal (2, Game.score);   // hit near its middle, pushed toward the border
		Host.Wait (1.5f);
		Assert.InRange (duck.transform.position.x, -3.8f, 3.8f);
	}

	// the score a round ends with (a round's score, as hits would make it), then the duck falls
	void EndWith (int score)
	{
		Host.Step (Host.FrameTime);
		Game.score = score;
		Host.Wait (15);
	}

	[Fact]
	public void FailedRoundShowsTheLoseScreenAndCostsALifeWithItsTimestamp ()
	{
		Prepare (1);
		OpenLevel (1);
		Host.Wait (10);   // no throws: the duck lands
		Assert.Contains ("loseText: " + LEManager.Get (LEKeys.levelfailed), Screen);
		Assert.Contains ("descriptionText: " + LEManager.Get (LEKeys.scoremodedescription), Screen);
		Assert.Contains ("heartsAmountText: 4", Screen);
		Assert.Matches ("heartsCountdownText: (20:00|19:59)", Screen);
		var stamp = DateTime.FromBinary (long.Parse (GameDataScript.gameData.loseLifeTimeStamp));
		Assert.InRange ((DateTime.Now - stamp).TotalSeconds, 0, 60);
		Click ("StoryHome");
		Assert.Contains ("MapHome", Screen);
		Restart ();
		Assert.Equal (4, GameDataScript.gameData.lifesLeft);
		Assert.Empty (Host.Errors);
	}

	// the lose screen lights a star only for a score strictly above its threshold; goal per mission
	[Theory]
	[InlineData (2, 10, 0, "timedmodedescription", "Mode_timed")]   // stars 10/20/30: equal is no star
	[InlineData (4, 16, 2, "coinmodedescription", "Mode_Coins")]    // 5/15/25
	[InlineData (6, 16, 3, "flymodedescription", "Mode_Fly")]       // 3/9/15
	[InlineData (7, 31, 1, "feedmodedescription", "Mode_Feed")]     // 30/45/65
	public void LoseScreenStarsAreStrictAndTheGoalFollowsTheMission (int n, int score, int stars, string key, string image)
	{
		Prepare (7);
		OpenLevel (n);
		EndWith (score);
		Assert.Contains ("descriptionText: " + LEManager.Get (key), Screen);
		Assert.EndsWith (image, Find ("levelGoalImg").GetComponent<Image> ().sprite.name);
		for (int i = 1; i <= 3; i++)
			Assert.Equal (i <= stars, Find ("endscreenoverlayStoryLose/star" + i + "GO") != null);
		Assert.Equal (4, GameDataScript.gameData.lifesLeft);
	}

	[Fact]
	public void WinCountsTheScoreUpPopsStarsAndUnlocksTheNextLevel ()
	{
		Prepare (1);
		OpenLevel (1);
		Play (() => Shown ("levelCheckmark"), 200);
		int score = Game.score;
		Host.Wait (60);
		Assert.Contains ("levelText: LEVEL 1 " + LEManager.Get (LEKeys.completed), Screen);
		Assert.Contains ("scoreText: " + score, Screen);
		Assert.True (Shown ("endscreenoverlayStory/star1GO"));
		Assert.Equal (score, Lvl (1).score);
		Assert.Equal (2, GameDataScript.levelsdata.highestUnlocked);
		Click ("StoryHome");
		Click ("Level2");
		Assert.Contains ("levelText: Level 2", Screen);
		Assert.Equal (5, GameDataScript.gameData.lifesLeft);
		Assert.Empty (Host.Errors);
	}

	// best score kept (ties overwrite), and the stars it earned: a lower replay takes none away
	[Fact]
	public void ReplayKeepsTheBestScoreAndItsStars ()
	{
		Prepare (3);
		OpenLevel (1);
		EndWith (40);   // stars 10/25/40
		Assert.Equal (3, Lvl (1).starRating);
		Assert.Contains ("scoreText: 40", Screen);
		Click ("StoryReplay");
		EndWith (12);
		Assert.Equal (40, Lvl (1).score);
		Assert.Equal (3, Lvl (1).starRating);
		Assert.Equal (3, GameDataScript.levelsdata.highestUnlocked);   // a replay unlocks nothing
	}

	// winning level 20 opens blizzard, 40 inferno, each with its achievement; 60 is the last
	[Theory]
	[InlineData (20, 1, "unlocklevel2", 21)]
	[InlineData (40, 2, "unlocklevel3", 41)]
	[InlineData (60, 0, null, 60)]
	public void WinningAFieldsLastLevelUnlocksTheNextField (int n, int field, string achievement, int next)
	{
		Prepare (n, n == 60 ? ", \"GameData.level2unlocked\": true, \"GameData.level3unlocked\": true" : "");
		OpenLevel (n);
		EndWith (Lvl (n).starScore1);
		Assert.Equal (next, GameDataScript.levelsdata.highestUnlocked);
		Assert.Equal (field, GameDataScript.gameData.newLevelUnlocked);
		Assert.Equal (field >= 1 || n == 60, GameDataScript.gameData.level2unlocked);
		Assert.Equal (field == 2 || n == 60, GameDataScript.gameData.level3unlocked);
		Assert.Equal (achievement != null, Log.Any (l => l.Contains ("achievement") && l.Contains (achievement ?? "-")));
	}

	string SaveAt (int lives, double minutesAgo) =>
		", \"GameData.lifesLeft\": " + lives + ", \"GameData.loseLifeTimeStamp\": \"" + DateTime.Now.AddMinutes (-minutesAgo).ToBinary () + "\"";

	// one life back per 20 minutes of saved time, up to 5; the countdown runs to the next one
	[Theory]
	[InlineData (4, 21, 5, "FULL")]
	[InlineData (4, 5, 4, "15:00")]
	[InlineData (1, 45, 3, "15:00")]
	public void LivesComeBackEveryTwentyMinutes (int lives, double minutesAgo, int now, string countdown)
	{
		Prepare (1, SaveAt (lives, minutesAgo));
		OpenMap ();
		Assert.Contains ("heartsAmountText: " + now, Screen);
		Assert.Matches ("heartsCountdownText: " + (countdown == "FULL" ? "FULL" : "(15:00|14:59)"), Screen);
		Assert.Equal (now, GameDataScript.gameData.lifesLeft);
	}

	[Fact]
	public void AHeartBoughtInTheShopCountsAtOnce ()
	{
		Prepare (1, SaveAt (2, 21) + ", \"GameData.coins\": 150");   // one life came back
		OpenMap ();
		Assert.Contains ("heartsAmountText: 3", Screen);
		Click ("HeartsPlus");
		Click ("HeartBuyBtn");
		Assert.Contains ("heartsAmountText: 4", Screen);
		Assert.Equal (50, GameDataScript.Coins);
		Host.Wait (1);
		Assert.Contains ("heartsAmountText: 4", Screen);
		Assert.Empty (Host.Errors);
	}
}
