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
		System.IO.Directory.CreateDirectory (SaveFolder);
		System.IO.File.WriteAllText (System.IO.Path.Combine (SaveFolder, "gde_data_saved.json"),
			"{\"Tutorial.boadingCompleted\": true, \"Tutorial.tuts[23].done\": true, \"Levels.highestUnlocked\": " + unlocked + more + "}");
		GameDataScript.gameData = null;   // as in a new process (GameData loads last)
		Start ();
	}

	// menu -> play screen (story page) -> map -> stone -> pre-level overlay -> play
	void OpenLevel (int n)
	{
		Click ("lPlay");
		Click ("PreviousLevel");
		Click ("PlayButton");
		Click ("Level" + n);
		Assert.True (Host.Click ("PlayLevel"));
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
}
