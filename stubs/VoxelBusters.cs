// Stand-in for the game services plug-in (VoxelBusters.NativePlugins): sign-in always succeeds and
// sign-out works; reported achievement progress and scores are kept, and the achievements and
// leaderboard views print them. CloudServices keeps strings in memory for the cloud copy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins {
	public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

	public static class NPBinding {
		public static GameServices GameServices = new GameServices();
		public static CloudServices CloudServices = new CloudServices();
	}

	public class LocalUser {
		public delegate void AuthenticationCompletion(bool _success, string _error);
		public delegate void SignOutCompletion(bool _success, string _error);
		public bool IsAuthenticated { get; private set; }

		/// <summary>
		/// Sign-in succeeds at once with no platform dialog, unlike the plugin, where it can fail
		/// or be cancelled.
		/// </summary>
		public void Authenticate(AuthenticationCompletion onCompletion) {
			IsAuthenticated = true;
			onCompletion(true, null);
		}

		public void SignOut(SignOutCompletion onCompletion) {
			IsAuthenticated = false;
			onCompletion(true, null);
		}
	}

	public class Achievement {
		public delegate void ReportProgressCompletion(bool _success, string _error);
	}

	public class Score {
		public delegate void ReportScoreCompletion(bool _success, string _error);
	}

	public class GameServices {
		public delegate void GameServiceViewClosed(string _error);
		public LocalUser LocalUser = new LocalUser();
		public Dictionary<string, double> achievements = new Dictionary<string, double>();
		public Dictionary<string, long> scores = new Dictionary<string, long>();

		/// <summary>
		/// Availability is fixed at true here, while in the plugin it depends on the platform's
		/// game service support.
		/// </summary>
		public bool IsAvailable() { return true; }

		/// <summary>Every achievement is one step here.</summary>
		public int GetNoOfStepsForCompletingAchievement(string achievementId) { return 1; }

		public void ReportProgressWithGlobalID(string achievementId, double percentage, Achievement.ReportProgressCompletion onCompletion) {
			bool ok = LocalUser.IsAuthenticated;
			if (ok) achievements[achievementId] = percentage;
			onCompletion(ok, ok ? null : "not signed in");
		}

		public void ReportScoreWithGlobalID(string leaderboardId, long score, Score.ReportScoreCompletion onCompletion) {
			bool ok = LocalUser.IsAuthenticated;
			if (ok) {
				long best;
				scores.TryGetValue(leaderboardId, out best);
				scores[leaderboardId] = System.Math.Max(best, score);
			}
			onCompletion(ok, ok ? null : "not signed in");
		}

		public void ShowAchievementsUI(GameServiceViewClosed onCompletion) {
			System.Console.WriteLine("achievements view: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%"))));
			onCompletion(null);
		}

		public void ShowLeaderboardUIWithGlobalID(string leaderboardId, eLeaderboardTimeScope timeScope, GameServiceViewClosed onCompletion) {
			long best;
			System.Console.WriteLine("leaderboard view " + leaderboardId + " " + timeScope + ": " + (scores.TryGetValue(leaderboardId, out best) ? "" + best : "no score"));
			onCompletion(null);
		}
	}

	public class CloudServices {
		private Dictionary<string, string> store = new Dictionary<string, string>();

		public void SetString(string key, string value) { store[key] = value; }

		public string GetString(string key) {
			string v;
			return store.TryGetValue(key, out v) ? v : null;
		}
	}
}

namespace VoxelBusters.NativePlugins.Demo { }
