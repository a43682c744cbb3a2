// Plain stand-in of the Google Mobile Ads (AdMob) plugin (namespace GoogleMobileAds.Api), written
// from the game's calls only; it is not the plugin. A banner loads nothing and shows nothing; its load prints a line.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();

		private AdSize()
		{
		}
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}

		private AdRequest()
		{
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			System.Console.WriteLine("BannerView.LoadAd");
		}

		public void Destroy()
		{
		}
	}
}
