// Stand-in for the AdMob plug-in: it loads and shows interstitials by printing.
using System;

public class AdmobAd {
	static AdmobAd instance;

	public static AdmobAd Instance() {
		return instance ??= new AdmobAd();
	}

	public void LoadInterstitialAd(bool isHiddenOnLoad) {
		Console.WriteLine("[ads] interstitial loaded");
	}

	public void ShowInterstitialAd() {
		Console.WriteLine("[ads] interstitial shown");
	}
}
