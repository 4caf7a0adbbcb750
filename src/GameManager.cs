/*
 * Runs one round of either game mode. Awake spends one stored ball, picks the mode from the scene
 * index, counts the round, clears the shared static state and unlocks one random colour. Start
 * then fills the first top tile and begins SendTiles, which spawns a pooled tile in one of three
 * lanes every 0.5 s. The static ScoreIncrement and gameOver flag are the inputs: Update polls them
 * each frame to play sounds, refresh the score, unlock colours through AddNewTile in Color mode,
 * and run GAMEOVER. The static fields outlive the scene, so Reset must run before a new round
 * reads them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public static int level = 1; 	
	public static int score = 0;
	public Transform lane1;
	public Transform lane2;
	public Transform lane3;
	public static bool gameOver = false;
	public static bool scoreIncremented = false;
	/// <summary>
	/// One slot per colour index: -1 until that colour is revealed, then the integer parsed from
	/// its pooled tile's tag.
	/// </summary>
	public static int[] colorTagArray = {-1, -1, -1, -1, -1, -1, -1, -1, -1};		
	int randomFirstTile;
	/// <summary>
	/// True for unlocked colour indices; setActiveDeactiveTile splits it into activePos and
	/// deactivePos.
	/// </summary>
	public static bool[] colorsActiveArray = {false, false, false, false, false, false, false, false, false};
	public Image[] TopTiles;
	public GameObject scoreTxt;
	public GameObject replayBtn;
	public GameObject homeBtn;
	public GameObject rateUsBtn;
	public GameObject ObjNewTile;
	public GameObject barrier;
	public GameObject colorPanel;
	public AnimationClip scoreIncrementClip;
	bool gameOverEntered;
	public static GameObject barrierTransform;
	public static float speed = -0.1f;
	int[] activePos;
	int[] deactivePos;
	int activeTiles;
	int randDeactiveTilePos;
	/// <summary>
	/// Static, so the count survives scene reloads and drives the ad cadence in GAMEOVER.
	/// </summary>
	public static int gamesPlayed = 0; 
	/// <summary>
	/// Filled from the inspector sprites in Awake so static code can reach them.
	/// </summary>
	public static Sprite crackedTile1;
	public static Sprite crackedTile2;
	public static Sprite crackedTile3;
	public static Sprite normalTile;
	public Sprite ckdT1;
	public Sprite ckdT2;
	public Sprite ckdT3;
	public Sprite NTile;
	public GameObject NewBestUI;
	public AudioSource tileBreak;
	public AudioSource newTileSound;
	public static string HighScoreSpeedModeKEY = "HSSpeedMode";
	public static string HighScoreColorModerKEY = "HSColorMode";
	public static string RoundsPlayedColorModeKEY = "RoundsPlayedColorMode";
	public static string RoundsPlayedSpeedModeKEY = "RoundsPlayedSpeedMode";
	public static string ColorsCollectedKEY = "ColorsCollected";
	public static string MaxColorsCollectedKEY = "MaxColorsCollected";
	public int totalBalls;
	public GameObject videoAdsBtn;
	public MenuManager menuManager;
	public int HSSpeedMode;
	public int HSColorMode;
	public int ColorsCollected;
	void Awake () {
		// Each round spends one ball; with nothing stored the default of 20 leaves 19 saved.
		AdmobAd.Instance().LoadInterstitialAd(true);
		totalBalls = PlayerPrefs.GetInt(MenuManager.ballsKEY, 20);
		totalBalls--;
		PlayerPrefs.SetInt(MenuManager.ballsKEY, totalBalls);
		crackedTile1 = ckdT1;
		crackedTile2 = ckdT2;
		crackedTile3 = ckdT3;
		normalTile = NTile;
		// Scene index 1 is Color mode and any other index is Speed mode; UIFunctions.mode must be
		// set before Reset, which reads it.
		if (Application.loadedLevel == 1) {
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Color Mode Scene");
			}
			PlayerPrefs.SetInt(RoundsPlayedColorModeKEY, PlayerPrefs.GetInt(RoundsPlayedColorModeKEY, 0) + 1);
			UIFunctions.mode = "Color";}
		else {
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Speed Mode Scene");
			}
			PlayerPrefs.SetInt(RoundsPlayedSpeedModeKEY, PlayerPrefs.GetInt(RoundsPlayedSpeedModeKEY, 0) + 1);
			UIFunctions.mode = "Speed";}
		Time.timeScale = 1f;
		// Reset dereferences barrierTransform in Color mode, so it is assigned first.
		if (barrier != null) {
			barrierTransform = barrier;
		}
		// Static fields keep last round's values across scene loads, so they are cleared here.
		Reset();
		// One random colour starts active; activeTiles becomes 1 so the next unlock fills
		// TopTiles[1].
		randomFirstTile = UnityEngine.Random.Range(0, 8);
		colorsActiveArray[randomFirstTile] = true;
		activeTiles++;
		for(int i = 0; i < colorsActiveArray.Length; i++) {
			
		}
		// Builds activePos and deactivePos, which SendTiles and Update read.
		setActiveDeactiveTile();

		
	}
	void Reset() {
		activeTiles = 0;
		gameOver = false;
		speed = -0.1f;
		level = 1;
		score = 0;
		scoreIncremented = false;
		if (UIFunctions.mode == "Color") {
			barrierTransform.SetActive(false);
		}
		for(int i = 0; i < colorTagArray.Length; i++) {
			colorTagArray[i] = -1;
			colorsActiveArray[i] = false;
		}
	}
	void Start() {
		// SetTopTile runs at 0.01 s, before the first SendTiles at 0.1 s.
		Invoke("SetTopTile", 0.01f);
		Invoke("SendTiles", 0.1f);}
	void SetTopTile() {
		// Shows the first colour in TopTiles[0] and stores its tag as an integer; a non-numeric
		// tag makes Convert.ToInt32 throw.
		GameObject obj = ObjectPoolerScript.current.getPooledObject(randomFirstTile);
		TopTiles[0].GetComponent<Image>().color = obj.GetComponent<SpriteRenderer>().color;
		colorTagArray[randomFirstTile] = Convert.ToInt32(obj.tag);}
	void Update(){
		// GAMEOVER is called every frame while gameOver stays true, but gameOverEntered lets only
		// the first call do work.
		if (gameOver) {
			GAMEOVER();
			gameOverEntered = true;
		}
		if(scoreIncremented) {
			scoreIncremented = false;
			tileBreak.Play();
			// In colour mode every tenth point unlocks a new colour while one is left; score 10 adds
			// the second colour, score 20 the third.
			if (score%10 == 0 && UIFunctions.mode == "Color" && deactivePos.Length > 0) {
				// Counted for this round and also added to the stored lifetime total.
				ColorsCollected++;
				PlayerPrefs.SetInt(ColorsCollectedKEY, PlayerPrefs.GetInt(ColorsCollectedKEY, 0) + 1);
				AddNewTile();
			}
			scoreTxt.GetComponent<Text>().text = string.Empty + score;	
			scoreTxt.GetComponent<Animation>().clip = scoreIncrementClip;
			scoreTxt.GetComponent<Animation>().Play();
		}
	}
	/// <summary>
	/// Shows an interstitial, then requests the next one so one is loaded for the following call.
	/// </summary>
	public static void ShowADS(int i) {
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
	}

	void GAMEOVER(){
		if (gameOverEntered == false) {
			gamesPlayed++;
			// Ad cadence by games played: 2 and 4 show an interstitial, 6 a video ad, 8 and 10
			// interstitials, 12 a video again.
			if (gamesPlayed%2 == 0) {
				 
				if (gamesPlayed%6 == 0) {
					MenuManager.ShowVideoAds();

				} else
				if (gamesPlayed%2 == 0) {
					ShowADS(0);
				} 
			}
			// A stored best is replaced only by a strictly greater score.
			HSColorMode = PlayerPrefs.GetInt(HighScoreColorModerKEY, 0);
			HSSpeedMode = PlayerPrefs.GetInt(HighScoreSpeedModeKEY, 0);
			if (Application.loadedLevel == 1) {
				if (score > HSColorMode) {
					PlayerPrefs.SetInt(HighScoreColorModerKEY, score);
				}
				if (ColorsCollected > PlayerPrefs.GetInt(MaxColorsCollectedKEY, 0)) {
					PlayerPrefs.SetInt(MaxColorsCollectedKEY, ColorsCollected);
				}
			}
			else {
				if (score > HSSpeedMode) {
					PlayerPrefs.SetInt(HighScoreSpeedModeKEY, score);
				}
			}
			// With no balls left, the video ad button appears and the menu's refill countdown
			// starts.
			if (totalBalls <= 0) {
				videoAdsBtn.SetActive(true);
				menuManager.StartBallTimer();

			}
			gameOver = true;
			replayBtn.SetActive(true);
			homeBtn.SetActive(true);
			rateUsBtn.SetActive(true);

		}
	}
	/// <summary>
	/// The speed check uses the score before it is incremented, so speed drops by 0.01 at scores 0,
	/// 10, up to 140: fifteen steps from -0.1 to -0.25.
	/// </summary>
	public static void ScoreIncrement(){
		if(score%10 == 0 && score < 150 && UIFunctions.mode == "Speed"){
			speed += -0.01f;
		}
		score++;
		scoreIncremented = true;
	}
	/// <summary>
	/// Two passes: the first counts each kind so the arrays are sized exactly, the second fills
	/// them. If only index 3 is active, activePos is {3} and deactivePos is {0,1,2,4,5,6,7,8}.
	/// </summary>
	void setActiveDeactiveTile() {
		int tempActive = 0;
		int tempDeactive = 0;
		for(int i = 0; i < colorsActiveArray.Length; i++) {
			if (colorsActiveArray[i] == true) {
				tempActive++;
			}
			if (colorsActiveArray[i] == false) {
				tempDeactive++; ;
			}
		}

		activePos = new int[tempActive];
		deactivePos = new int[tempDeactive];
		tempActive = 0;
		tempDeactive = 0;
		for(int i = 0; i < colorsActiveArray.Length; i++) {
			if (colorsActiveArray[i] == true) {
				activePos[tempActive] = i;
				tempActive++;
			}
			if (colorsActiveArray[i] == false) {
				deactivePos[tempDeactive] = i;
				tempDeactive++;
			}
		}
	}
	void SendTiles() {
		GameObject obj = null;
		// p is 0 to 9: values 0 to 5 send an active colour and values 6 to 9 send an inactive one,
		// a 60/40 split while an inactive one is left; l picks lane 1 to 3.
		int p = UnityEngine.Random.Range(0, 10);
		int l = UnityEngine.Random.Range(1, 4);
		// Once every colour is active, deactivePos is empty and every spawn comes from the active
		// colours.
		if (p >= 0 && p < 6 || deactivePos.Length == 0) {
			// Any active colour is equally likely.
			int activeIndex = UnityEngine.Random.Range(0, activePos.Length);
			obj = ObjectPoolerScript.current.getPooledObject(activePos[activeIndex]);
			switch (l) {
			case 1: obj.gameObject.transform.position = lane1.position;
				break;
			case 2: obj.gameObject.transform.position = lane2.position;
				break;
			case 3: obj.gameObject.transform.position = lane3.position;
				break;
			}
			obj.SetActive(true);

		} else if(p >= 6 && p <= 10) {
			int deactiveIndex = UnityEngine.Random.Range(0, deactivePos.Length);
			obj = ObjectPoolerScript.current.getPooledObject(deactivePos[deactiveIndex]);
			switch (l) {
			case 1: obj.gameObject.transform.position = lane1.position;
				break;
			case 2: obj.gameObject.transform.position = lane2.position;
				break;
			case 3: obj.gameObject.transform.position = lane3.position;
				break;
			}
			obj.SetActive(true);
		} else {
			Debug.Log("NotSent");
		}
		// Reschedules itself, so tiles keep coming every 0.5 s.
		Invoke("SendTiles",0.5f);
	}
	/// <summary>
	/// Lerps the colour panel's black alpha from 0.5 toward aValue over aTime seconds, one step per
	/// frame.
	/// </summary>
	IEnumerator FadeTo(float aValue, float aTime)
	{
		var alpha = 0.5f;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			Color newColor = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, aValue, t));
			colorPanel.GetComponent<Image>().color = newColor;
			yield return null;
		}
	}
	/// <summary>
	/// Unlocks a random locked colour: shows it in the next top tile, marks it active, records its
	/// tag and rebuilds both position lists.
	/// </summary>
	void AddNewTile() {
		colorPanel.GetComponent<Animator>().enabled = true;
		newTileSound.Play();
		int deactiveIndex = UnityEngine.Random.Range(0, deactivePos.Length);
		deactiveIndex = deactivePos[deactiveIndex];
		ObjNewTile = ObjectPoolerScript.current.getPooledObject(deactiveIndex);
		// activeTiles still holds the count before this unlock, so the first unlock at score 10
		// fills TopTiles[1].
		TopTiles[activeTiles].GetComponent<Image>().color = ObjNewTile.GetComponent<SpriteRenderer>().color;
		TopTiles[activeTiles].gameObject.SetActive(true);
		colorsActiveArray[deactiveIndex] = true;
		colorTagArray[deactiveIndex] = Convert.ToInt32(ObjNewTile.tag);
		deactivePos = null;
		activePos = null;
		setActiveDeactiveTile();
		activeTiles++;
		// Reaching six active colours plays the animation on the panel's parent.
		if (activeTiles == 6) {
			colorPanel.gameObject.transform.parent.GetComponent<Animation>().Play();
		}
		// The barrier is shown for 2 s, while the colour panel's animator is switched off after
		// 0.5 s.
		barrierTransform.SetActive(true);
		Invoke("DisableAnimator", 0.5f);
		Invoke("DisableBarrier", 2f);
	}
	void DisableAnimator() {
		colorPanel.GetComponent<Animator>().enabled = false;
	}
	void DisableBarrier(){
		barrierTransform.SetActive(false);
	}
}
