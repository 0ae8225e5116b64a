// Stand-in for the Google Mobile Ads (AdMob) Unity plugin: BannerView keeps its shown state only; no ad is fetched.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		/// <summary>Stand-in only: the banners made and not destroyed, oldest first.</summary>
		public static List<BannerView> banners = new List<BannerView>();

		/// <summary>Stand-in only: whether the banner is on screen (a loaded banner shows until hidden).</summary>
		public bool isShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			banners.Add(this);
		}

		public void LoadAd(AdRequest request) { isShown = true; }
		public void Show() { isShown = true; }
		public void Hide() { isShown = false; }

		/// <summary>Stand-in only: whether any banner is on screen.</summary>
		public static bool anyShown {
			get {
				foreach (BannerView b in banners) if (b.isShown) return true;
				return false;
			}
		}

		public static void Reset() { banners.Clear(); }
	}
}
