// Stand-in for the Google Play Games sign-in plug-in: a local player signed in at once; scores and achievements kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		private PlayGamesPlatform()
		{
		}

		public static void Activate()
		{
			// Unlike the plug-in's Activate, which also returns the platform, this one returns
			// nothing.
			UnityEngine.Social.Active = Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		// The best score reported per board.
		public IReadOnlyDictionary<string, long> Scores
		{
			get { return scores; }
		}

		// The highest progress reported per achievement.
		public IReadOnlyDictionary<string, double> Achievements
		{
			get { return achievements; }
		}

		public void SignOut()
		{
			user.SignOut();
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (board == null)
			{
				callback?.Invoke(false);
				return;
			}
			long best;
			// Keeps only the highest score per board in memory, whereas the plug-in submits every
			// report to the service.
			if (!scores.TryGetValue(board, out best) || score > best)
			{
				scores[board] = score;
			}
			callback?.Invoke(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (achievementID == null)
			{
				callback?.Invoke(false);
				return;
			}
			double highest;
			if (!achievements.TryGetValue(achievementID, out highest) || progress > highest)
			{
				achievements[achievementID] = progress;
			}
			callback?.Invoke(true);
		}

		// Stands for the service's leaderboard screen.
		public void ShowLeaderboardUI(string board)
		{
			long score;
			if (board != null && scores.TryGetValue(board, out score))
			{
				UnityEngine.Debug.Log("Leaderboard " + board + ": " + score.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				UnityEngine.Debug.Log("Leaderboard " + board + ": no scores");
			}
		}

		// Stands for the service's achievements screen.
		public void ShowAchievementsUI()
		{
			if (achievements.Count == 0)
			{
				UnityEngine.Debug.Log("Achievements: none");
				return;
			}
			List<string> ids = new List<string>(achievements.Keys);
			ids.Sort(string.CompareOrdinal);
			List<string> entries = new List<string>();
			foreach (string id in ids)
			{
				entries.Add(id + " " + achievements[id].ToString(CultureInfo.InvariantCulture));
			}
			UnityEngine.Debug.Log("Achievements: " + string.Join(", ", entries.ToArray()));
		}
	}
}
