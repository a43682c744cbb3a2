// Part of the plain stand-in of the Unity engine: UnityEngine.Social and the
// UnityEngine.SocialPlatforms types the game uses, written from the game's calls only; it is not
// Unity's code. Until a platform is activated (PlayGamesPlatform.Activate), Social.Active is the
// local platform, as in Unity: sign-in is accepted and reports are answered at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get
			{
				if (active == null) {
					active = new Local();
				}
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// The platform Social.Active holds when no other was activated. Sign-in succeeds at once;
	/// each reported score or progress is answered true; the achievements and leaderboard screens
	/// show nothing; each prints a line of what it received.
	/// </summary>
	public class Local : ISocialPlatform
	{
		protected class LocalUser : ILocalUser
		{
			private bool isAuthenticated;

			public bool authenticated
			{
				get { return isAuthenticated; }
			}

			public void Authenticate(Action<bool> callback)
			{
				isAuthenticated = true;
				if (callback != null) {
					callback(true);
				}
			}
		}

		protected LocalUser user = new LocalUser();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) {
				callback(true);
			}
			Console.WriteLine("ReportScore " + board + " " + score);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) {
				callback(true);
			}
			Console.WriteLine("ReportProgress " + achievementID + " " + progress);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("ShowAchievementsUI");
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("ShowLeaderboardUI");
		}
	}
}
