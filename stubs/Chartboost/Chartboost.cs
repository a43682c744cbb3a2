// Plain stand-in of the Chartboost SDK (namespace ChartboostSDK), written from the game's calls
// only; it is not the SDK and reaches no network. A rewarded video is ready once it is cached. A shown ad is over at
// once, inside the call: an interstitial fires didDismissInterstitial then didCloseInterstitial;
// a rewarded video fires didCompleteRewardedVideo (with REWARD) then didDismissRewardedVideo and
// didCloseRewardedVideo. The more-apps page shows nothing. Each ad shown prints a line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
		Internal,
		NoAdFound
	}

	public static class Chartboost
	{
		/// <summary>The reward a completed video reports (the amount is set on the ad network's
		/// side; the stand-in's own choice).</summary>
		public const int REWARD = 100;

		private static HashSet<CBLocation> cachedRewardedVideos = new HashSet<CBLocation>();

		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;

		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("Chartboost.showInterstitial " + location);
			if (didDismissInterstitial != null) {
				didDismissInterstitial(location);
			}
			if (didCloseInterstitial != null) {
				didCloseInterstitial(location);
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			cachedRewardedVideos.Add(location);
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return cachedRewardedVideos.Contains(location);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			cachedRewardedVideos.Remove(location);
			if (didCompleteRewardedVideo != null) {
				didCompleteRewardedVideo(location, REWARD);
			}
			if (didDismissRewardedVideo != null) {
				didDismissRewardedVideo(location);
			}
			if (didCloseRewardedVideo != null) {
				didCloseRewardedVideo(location);
			}
		}

		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("Chartboost.showMoreApps " + location);
		}
	}
}
