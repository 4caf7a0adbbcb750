/*
 * Runs the menu scene (index 0) and the ball economy shared with the game scenes. In the menu,
 * Awake starts the ads, shows the stored ball count and spawns decorative tiles every 0.5 s. When
 * no balls are left, it locks both mode buttons and starts newBallsTicker, a once-per-second
 * countdown saved to PlayerPrefs. When the countdown ends it grants 10 balls. A finished rewarded
 * video grants 10 at once and sets timerOff, so the next tick stops the countdown without granting
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuManager : MonoBehaviour {
	public Transform lane1;
	public Transform lane2;
	public Transform lane3;
	public Button colorMode;
	public Button speedMode;
	public Button VideoAdsBtn;
	public static int totalBalls;
	public static string ballsKEY = "totalBalls";
	public static string newBallsTimeKEY = "newBallsTime";
	/// <summary>
	/// Seconds left before free balls; saved under newBallsTimeKEY so a restarted countdown resumes
	/// from the saved value.
	/// </summary>
	public static int timer = 120;
	public Text ballTimer;
	public Text livesTxt;
	/// <summary>
	/// Set when an ad has already granted balls, so newBallsTicker ends the countdown without a
	/// second grant.
	/// </summary>
	public bool timerOff;
	void Awake() {
		totalBalls = PlayerPrefs.GetInt(ballsKEY, 20);
		if (Application.loadedLevel == 0) {
			if (Advertisement.isSupported) {
          		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
       		}

			AdmobAd.Instance().LoadInterstitialAd(true);
			livesTxt.text = string.Empty + totalBalls;
			totalBalls = PlayerPrefs.GetInt(ballsKEY, 20);
			if (totalBalls <= 0) {
				// Resumes the saved countdown instead of starting again at 120.
				timer = PlayerPrefs.GetInt(newBallsTimeKEY, 120);
				ballTimer.text = string.Empty + timer + "s";
				ballTimer.gameObject.SetActive(true);
				Invoke("newBallsTicker", 1f);
				colorMode.interactable = false;
				speedMode.interactable = false;
				VideoAdsBtn.gameObject.SetActive(true);

			}
			Time.timeScale = 1f;
			Invoke("SendTiles", 0.1f);
		}
	}
	/// <summary>
	/// Same countdown start as in Awake, without locking the mode buttons.
	/// </summary>
	public void StartBallTimer() {
		if (totalBalls <= 0) {
			timer = PlayerPrefs.GetInt(newBallsTimeKEY, 120);
			ballTimer.text = string.Empty + timer + "s";
			Debug.Log("HERE");
			ballTimer.gameObject.SetActive(true);
			Invoke("newBallsTicker", 1f);
			VideoAdsBtn.gameObject.SetActive(true);

		}
	}

	/// <summary>
	/// Prefers a Unity Ads video; otherwise shows an AdMob interstitial and requests the next one.
	/// </summary>
	public static void ShowVideoAds(){
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		} else {
			AdmobAd.Instance().ShowInterstitialAd();
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
	}

	void SendTiles() {
		GameObject obj = null;
		int p = UnityEngine.Random.Range(0, 10);
		int l = UnityEngine.Random.Range(1, 4);
			// p covers indices 0 to 9, so the menu spawns from all ten pool entries with equal
			// odds.
			obj = ObjectPoolerScriptMenu.current.getPooledObject(p);
			switch (l) {
			case 1: obj.gameObject.transform.position = lane1.position;
				break;
			case 2: obj.gameObject.transform.position = lane2.position;
				break;
			case 3: obj.gameObject.transform.position = lane3.position;
				break;
			}
			obj.SetActive(true);
		Invoke("SendTiles",0.5f);
	}

	public void WatchIncentiveAds() {
		ShowUnityAd("rewardedVideo");
	}

	/// <summary>
	/// Shows the ad only when the zone is ready and Unity Ads is initialised; the outcome arrives
	/// in AdCallbackhanler.
	/// </summary>
	public void ShowUnityAd(string zone = "rewardedVideo")
	{
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("Requested Incentive Ads!");
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhanler;
		
		if (Advertisement.IsReady(zone) && Advertisement.isInitialized) {	
			
			Advertisement.Show(zone, options);
     		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

		}
	}

	void AdCallbackhanler(ShowResult optionsResult)
	{
		switch (optionsResult)
		{
		case ShowResult.Finished:
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Ad Finished. Rewarding player");
			}
			// Adds to the stored count rather than the static copy, so a stored 0 becomes 10.
			totalBalls = PlayerPrefs.GetInt(ballsKEY, 20);
			totalBalls += 10;
			timerOff = true;
			PlayerPrefs.SetInt(ballsKEY, totalBalls);
			if (Application.loadedLevel == 0) {
				livesTxt.text = string.Empty + totalBalls;
			}
			if (VideoAdsBtn && Application.loadedLevel != 0) {
				VideoAdsBtn.gameObject.SetActive(false);
			}
			if (Application.loadedLevel == 0) {
				if (colorMode.interactable == false) {
					colorMode.interactable = true;
				}
				if (speedMode.interactable == false) {
					speedMode.interactable = true;
				}
			}
			timerOff = true;
			break;
		case ShowResult.Skipped:
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("User Skipped Ad");
			}
			break;
		case ShowResult.Failed:
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Ad Failed");
			}
			break;
		}
	}
	/// <summary>
	/// Each call either counts down one second, ends early after an ad reward, or grants balls once
	/// timer reaches 0. From 3 it shows 2, 1 and 0, and the next call adds 10 balls and resets to
	/// 120.
	/// </summary>
	void newBallsTicker() {
		if (timer > 0 && !timerOff ) {
			timer--;
			// Invoke runs on scaled time, so timeScale must stay at 1 for the countdown to
			// advance.
			Time.timeScale = 1f;
			PlayerPrefs.SetInt(newBallsTimeKEY, timer);
			ballTimer.text = string.Empty + timer + "s";
			Invoke("newBallsTicker", 1f);
		} else if(timerOff) {
			timer = 120;
			timerOff = false;
			PlayerPrefs.SetInt(newBallsTimeKEY, timer);
			totalBalls = PlayerPrefs.GetInt(ballsKEY, 20);
			ballTimer.gameObject.SetActive(false);
			if (VideoAdsBtn && Application.loadedLevel != 0) {
				VideoAdsBtn.gameObject.SetActive(false);
			}
			if (Application.loadedLevel == 0) {
				if (colorMode.interactable == true) {
					colorMode.interactable = true;
				}
				if (speedMode.interactable == true) {
					speedMode.interactable = true;
				}
			}
		} else {
			timer = 120;
			timerOff = false;
			PlayerPrefs.SetInt(newBallsTimeKEY, timer);
			totalBalls = PlayerPrefs.GetInt(ballsKEY, 20);
			totalBalls += 10;
			PlayerPrefs.SetInt(ballsKEY, totalBalls);
			if (Application.loadedLevel == 0) {
				livesTxt.text = string.Empty + totalBalls;
			}
			ballTimer.gameObject.SetActive(false);
			if (VideoAdsBtn && Application.loadedLevel != 0) {
				VideoAdsBtn.gameObject.SetActive(false);
			}
			if (Application.loadedLevel == 0) {
				if (colorMode.interactable == false) {
					colorMode.interactable = true;
				}
				if (speedMode.interactable == false) {
					speedMode.interactable = true;
				}
			}

		}

	}

}
