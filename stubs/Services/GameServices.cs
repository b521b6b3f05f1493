// Stand-in for the game services manager (sign-in, leaderboards, achievements): keeps scores and achievements here and prints what it would show.
using System.Collections.Generic;
using UnityEngine;

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public bool IsConnected { get; private set; }
	// Best score per leaderboard and unlocked achievement ids (public for tests); only kept while signed in.
	public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
	public readonly List<string> Achievements = new List<string>();

	// a new scene is a new launch of the app: it starts signed out (the game connects again)
	public UM_GameServiceManager() { Host.Unloading += () => IsConnected = false; }

	public void Connect()
	{
		IsConnected = true;
		Debug.Log("[game services] signed in");
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		if (!IsConnected) { Debug.Log("[game services] not signed in, score " + score + " for " + leaderboardId + " dropped"); return; }
		if (!BestScores.TryGetValue(leaderboardId, out long best) || score > best) BestScores[leaderboardId] = score;
		Debug.Log("[game services] score " + score + " submitted to " + leaderboardId);
	}

	public void UnlockAchievement(string id)
	{
		if (!IsConnected) { Debug.Log("[game services] not signed in, achievement " + id + " dropped"); return; }
		if (!Achievements.Contains(id)) Achievements.Add(id);
		Debug.Log("[game services] achievement unlocked: " + id);
	}

	public void ShowLeaderBoardsUI()
	{
		Debug.Log("[game services] leaderboards:");
		foreach (KeyValuePair<string, long> b in BestScores) Debug.Log("  " + b.Key + ": " + b.Value);
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("[game services] achievements: " + string.Join(", ", Achievements));
	}
}
