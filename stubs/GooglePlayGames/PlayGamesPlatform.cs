// Stand-in for the Google Play Games plugin for Unity: PlayGamesPlatform (sign-in, saved games, leaderboards, achievements), recording what was asked.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		readonly ISavedGameClient savedGame = new FolderSavedGameClient();
		bool authenticated;

		/// <summary>Stand-in only: scores reported, by leaderboard id, in order.</summary>
		public List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();
		/// <summary>Stand-in only: achievement progress reported (100 unlocks).</summary>
		public Dictionary<string, double> achievements = new Dictionary<string, double>();
		/// <summary>Stand-in only: how often each built-in UI was asked for.</summary>
		public int leaderboardUIShown, achievementsUIShown;

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		/// <summary>Stand-in only: the folder that keeps the saved games.</summary>
		public static string SavedGamesFolder { get { return FolderSavedGameClient.Folder; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		/// <summary>Stand-in only: forget sign-in and what was reported (the saved-game files stay).</summary>
		public static void Reset()
		{
			instance = null;
		}

		public ISavedGameClient SavedGame { get { return savedGame; } }

		public void Authenticate(Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		public void Authenticate(Action<bool> callback, bool silent)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated) {
				reportedScores.Add(new KeyValuePair<string, long>(board, score));
				Debug.Log("PlayGamesPlatform: ReportScore(" + score + ", " + board + ")");
			}
			if (callback != null) callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated) {
				double old;
				achievements.TryGetValue(achievementID, out old);
				achievements[achievementID] = Math.Max(old, progress);
				Debug.Log("PlayGamesPlatform: ReportProgress(" + achievementID + ", " + progress + ")");
			}
			if (callback != null) callback(authenticated);
		}

		public void ShowLeaderboardUI()
		{
			if (!authenticated) return;
			leaderboardUIShown++;
			Debug.Log("PlayGamesPlatform: ShowLeaderboardUI");
		}

		public void ShowAchievementsUI()
		{
			if (!authenticated) return;
			achievementsUIShown++;
			Debug.Log("PlayGamesPlatform: ShowAchievementsUI");
		}
	}
}
