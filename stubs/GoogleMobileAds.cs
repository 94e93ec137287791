// Stand-in for the mobile ads SDK (GoogleMobileAds.Api): an interstitial loads at once, and showing it
// prints a line in place of the ad. No ad service is reached.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show() {
			Console.WriteLine("interstitial shown");
			loaded = false;
		}
	}
}
