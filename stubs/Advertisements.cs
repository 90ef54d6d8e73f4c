// Stand-in for the Gley mobile ads plug-in: no ad network here. An ad is ready unless ads are switched
// off (ADS=off in the environment, or adsOff from a test); showing one prints a line and calls back at
// once, and a rewarded video counts as watched to the end. Consent is never recorded.
using System;

namespace GleyMobileAds {
	public enum SupportedAdvertisers { Admob }
}

public class Advertisements {
	public static bool adsOff = Environment.GetEnvironmentVariable("ADS") == "off";
	public static Advertisements Instance { get; } = new Advertisements();

	public bool UserConsentWasSet() { return false; }
	public void Initialize() { }
	public void HideBanner() { }
	public bool IsInterstitialAvailable() { return !adsOff; }
	public bool IsRewardVideoAvailable() { return !adsOff; }

	//an ad that is not ready is not shown
	public void ShowInterstitial(Action interstitialClosed) {
		if( adsOff ) return;
		Console.WriteLine("ad: interstitial");
		interstitialClosed();
	}

	public void ShowRewardedVideo(GleyMobileAds.SupportedAdvertisers advertiser, Action<bool> completeMethod) {
		if( adsOff ) return;
		Console.WriteLine("ad: rewarded video (" + advertiser + ")");
		completeMethod(true);
	}
}
