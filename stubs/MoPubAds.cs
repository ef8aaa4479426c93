// Stand-in for the MoPub ad SDK: it prints each call; the ad unit ids are placeholder names.
using System;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds {
	public static string _bannerAdUnitId = "banner-ad-unit";
	public static string _interstitialOnStartId = "start-interstitial-ad-unit";
	public static string _interstitialOnGpEndId = "end-game-interstitial-ad-unit";

	public static void createBanner(string adUnitId, MoPubAdPosition position) { Console.WriteLine($"ads: banner {adUnitId} at {position}"); }
	public static void hideBanner(bool hide) { Console.WriteLine("ads: banner " + (hide ? "hidden" : "shown")); }
	public static void requestInterstitalAd(string adUnitId) { Console.WriteLine("ads: interstitial " + adUnitId); }
}
