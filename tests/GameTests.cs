// The tests play through the example's scenes: the scripts keep static state, so the
// tests run one at a time, each from a cleared PlayerPrefs, a seeded Random and a fresh menu.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// The constructor redirects console output here, and Count reads it back line by line.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one. It wipes the stored
	/// figures, seeds Random with 3 so the tile sequence repeats, and clears a quit left by an
	/// earlier test. Loading level 0 then removes every object the previous test left that is not
	/// kept.
	/// </summary>
	public GameTests() {
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(3);
		Console.SetOut(output);
		Host.quit = false;
		Scenes.Register();
		Application.LoadLevel(0);
	}

	static GameObject Find(string name) {
		// Last picks the newest object of that name, such as the one built by the latest scene
		// load; it throws when none exists.
		return Host.objects.Last(o => o.name == name);
	}

	static string TextOf(string name) {
		return Find(name).GetComponent<Text>().text;
	}

	static bool Shown(GameObject tile) {
		// A tile's tag is its pool slot number as text, set by Scenes.Fill. The tile counts as
		// shown when GameManager.colorTagArray holds that number.
		return GameManager.colorTagArray.Contains(Convert.ToInt32(tile.tag));
	}

	static GameObject[] Tiles() {
		// Inactive pool originals are left out, since only active objects count.
		return Host.objects.Where(o => o.activeInHierarchy && o.GetComponent<TileScript>()).ToArray();
	}

	static bool RoundOver() {
		// Replay is built inactive, so its activeSelf marks the end of a round.
		return Find("Replay").activeSelf;
	}

	/// <summary>Runs frames until done, tapping every shown tile but spared as it appears when tapping.</summary>
	static void PlayUntil(Func<bool> done, bool tapping = true, GameObject spared = null) {
		for (int frame = 0; !done(); frame++) {
			// The cap of 60 * 300 frames is 300 seconds of game time at the stub's 60 frames per
			// second.
			Assert.True(frame < 60 * 300, "timed out");
			// With tapping false the filter yields nothing, so tiles just fall. Taps come before
			// each frame.
			foreach (GameObject tile in Tiles().Where(t => tapping && t != spared && Shown(t))) {
				Scenes.Tap(tile);
			}
			Host.Frame();
		}
	}

	/// <summary>Ends the round by tapping a colour that is not shown.</summary>
	static void TapWrongColour() {
		// Keeps scoring on shown tiles until a tile of another colour is on screen, then taps that
		// one. It then lets 6 frames run so the round-over handling finishes.
		PlayUntil(() => Tiles().Any(t => !Shown(t)));
		Scenes.Tap(Tiles().First(t => !Shown(t)));
		Scenes.Wait(0.1f);
	}

	int Count(string printed) {
		// Trim drops a trailing carriage return, so a printed line matches under either newline
		// style.
		return output.ToString().Split('\n').Count(l => l.Trim() == printed);
	}

	[Fact]
	public void MenuShowsLivesAndItsPoolSendsAndReusesTiles() {
		Assert.Equal("20", TextOf("Lives"));
		// 12 frames let the menu pool send one tile down from a lane at y 6.
		Scenes.Wait(0.2f);
		GameObject tile = Assert.Single(Tiles());
		Assert.Contains(tile.transform.position.x, new[] { -1.5f, 0f, 1.5f });
		Assert.True(tile.transform.position.y < 6f);
		// Without taps, the tile falls below y -6.5 and is switched off. It comes back above y 5
		// when the menu reuses it.
		PlayUntil(() => !tile.activeSelf, false);
		Assert.True(tile.transform.position.y < -6.5f);
		PlayUntil(() => tile.activeSelf, false);
		Assert.True(tile.transform.position.y > 5f);
	}

	[Fact]
	public void StatisticsPanelShowsTheStoredFigures() {
		// The figures are stored before the menu is reloaded, so the reloaded menu shows them.
		PlayerPrefs.SetInt(GameManager.RoundsPlayedColorModeKEY, 4);
		PlayerPrefs.SetInt(GameManager.HighScoreColorModerKEY, 31);
		PlayerPrefs.SetInt(GameManager.MaxColorsCollectedKEY, 3);
		PlayerPrefs.SetInt(GameManager.ColorsCollectedKEY, 7);
		PlayerPrefs.SetInt(GameManager.RoundsPlayedSpeedModeKEY, 2);
		PlayerPrefs.SetInt(GameManager.HighScoreSpeedModeKEY, 45);
		Application.LoadLevel(0);
		Assert.False(Find("ColorRoundsPlayed").activeInHierarchy);
		Scenes.Click("Stats");
		Assert.True(Find("ColorRoundsPlayed").activeInHierarchy);
		Assert.Equal("Rounds Played: 4", TextOf("ColorRoundsPlayed"));
		Assert.Equal("Highest Score: 31", TextOf("HSColorMode"));
		Assert.Equal("Max Colors: 3", TextOf("MaxColors"));
		Assert.Equal("Total Colors: 7", TextOf("TotalColors"));
		Assert.Equal("Rounds Played: 2", TextOf("SpeedRoundPlayed"));
		Assert.Equal("Highest Score: 45", TextOf("HSSpeedMode"));
		Scenes.Click("CloseStats");
		Assert.False(Find("ColorRoundsPlayed").activeInHierarchy);
	}

	[Fact]
	public void ColourRoundScoresShownColoursAndEndsOnAnother() {
		Scenes.Click("ColorMode");
		// Entering colour mode shows one interstitial and spends one of the 20 default lives.
		Assert.Equal(1, Count("[ads] interstitial shown"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(19, PlayerPrefs.GetInt(MenuManager.ballsKEY, 20));
		PlayUntil(() => Tiles().Any(Shown), false);
		GameObject tile = Tiles().First(Shown);
		Assert.Equal(tile.GetComponent<SpriteRenderer>().color, Find("TopTile0").GetComponent<Image>().color);
		Scenes.Tap(tile);
		Scenes.Wait(0.1f);
		Assert.Equal("1", TextOf("Score"));
		// After one point, the fall speed is -0.1.
		Assert.Equal(-0.1f, GameManager.speed);
		Assert.False(RoundOver());
		TapWrongColour();
		Assert.True(RoundOver() && Find("Home").activeSelf && Find("RateUs").activeSelf);
		Assert.Equal(GameManager.score, PlayerPrefs.GetInt(GameManager.HighScoreColorModerKEY, 0));
	}

	[Fact]
	public void ColourRoundEndsWhenAShownColourFallsOffTheScreen() {
		Scenes.Click("ColorMode");
		PlayUntil(() => Tiles().Any(Shown), false);
		GameObject tile = Tiles().First(Shown);
		PlayUntil(() => !tile.activeSelf, false);
		Scenes.Wait(0.1f);
		Assert.True(RoundOver());
	}

	[Fact]
	public void ColourModeAddsAColourAndABarrierEveryTenPoints() {
		Scenes.Click("ColorMode");
		GameObject barrier = Find("Barrier");
		PlayUntil(() => GameManager.score == 10);
		// Score 10 is the first multiple of ten. One frame later, a second top tile, a second
		// colour and the barrier are active.
		Scenes.Wait(0.02f);
		Assert.True(Find("TopTile1").activeSelf);
		Assert.NotEqual(Find("TopTile0").GetComponent<Image>().color, Find("TopTile1").GetComponent<Image>().color);
		Assert.Equal(2, GameManager.colorTagArray.Count(t => t >= 0));
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.ColorsCollectedKEY, 0));
		Assert.True(barrier.activeSelf);
		// The spared tile is put at y -3, just above the barrier at y -4, and is never tapped. The
		// round goes on, so the barrier took the fall, and 1.5 s later the barrier is gone.
		GameObject spared = ObjectPoolerScript.current.getPooledObject(Array.IndexOf(GameManager.colorTagArray, GameManager.colorTagArray.First(t => t >= 0)));
		spared.transform.position = new Vector3(0f, -3f, 0f);
		spared.SetActive(true);
		PlayUntil(() => !spared.activeSelf, true, spared);
		Scenes.Wait(0.1f);
		Assert.False(RoundOver());
		Scenes.Wait(1.5f);
		Assert.False(barrier.activeSelf);
		TapWrongColour();
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.MaxColorsCollectedKEY, 0));
	}

	[Fact]
	public void ColourModeWithAllNineColoursKeepsSendingTilesAndEndsOnAMissedNinth() {
		Scenes.Click("ColorMode");
		PlayUntil(() => GameManager.score == 90);
		// By score 90 all nine colours are active. An untapped tile of slot 8, dropped from y -3,
		// then ends the round.
		Assert.True(GameManager.colorsActiveArray.All(a => a));
		GameObject spared = ObjectPoolerScript.current.getPooledObject(8);
		spared.transform.position = new Vector3(0f, -3f, 0f);
		spared.SetActive(true);
		PlayUntil(() => !spared.activeSelf, true, spared);
		Scenes.Wait(0.1f);
		Assert.True(RoundOver());
	}

	[Fact]
	public void SpeedRoundFallsFasterEveryTenPointsBelow150() {
		Scenes.Click("SpeedMode");
		Assert.Equal("Speed", UIFunctions.mode);
		PlayUntil(() => GameManager.score == 1);
		// Speed mode adds -0.01 to the speed every ten points: -0.11 at score 1 and -0.12 at 11.
		// Setting the score to 150 shows no further change, still -0.12 at 151. The comparison
		// uses 4 decimals to allow for float sums.
		Assert.Equal(-0.11f, GameManager.speed, 4);
		PlayUntil(() => GameManager.score == 11);
		Assert.Equal(-0.12f, GameManager.speed, 4);
		GameManager.score = 150;
		PlayUntil(() => GameManager.score == 151);
		Assert.Equal(-0.12f, GameManager.speed, 4);
		TapWrongColour();
		// The stored speed-mode high score is the last score, 151.
		Assert.Equal(151, PlayerPrefs.GetInt(GameManager.HighScoreSpeedModeKEY, 0));
	}

	[Fact]
	public void LastLifeStartsTheCountdownThatRefillsTenLives() {
		// With one life left, the round spends it. The round-over screen then shows VideoAds and a
		// 120 s countdown, down to 118 s after two seconds of frames.
		PlayerPrefs.SetInt(MenuManager.ballsKEY, 1);
		Scenes.Click("ColorMode");
		TapWrongColour();
		Assert.True(Find("VideoAds").activeSelf);
		Assert.Equal("120s", TextOf("BallTimer"));
		Scenes.Wait(2f);
		Assert.Equal("118s", TextOf("BallTimer"));
		// Shortening the stored countdown to 2 s makes the menu show 2s. The mode buttons are
		// locked, so both clicks do nothing and level 0 stays loaded until the countdown ends and
		// 10 lives come back.
		PlayerPrefs.SetInt(MenuManager.newBallsTimeKEY, 2);
		Scenes.Click("Home");
		Assert.Equal("0", TextOf("Lives"));
		Assert.Equal("2s", TextOf("BallTimer"));
		Scenes.Click("ColorMode");
		Scenes.Click("SpeedMode");
		Assert.Equal(0, Application.loadedLevel);
		Scenes.Wait(3.1f);
		Assert.Equal("10", TextOf("Lives"));
		Assert.False(Find("BallTimer").activeSelf);
		Assert.True(Find("ColorMode").GetComponent<Button>().interactable && Find("SpeedMode").GetComponent<Button>().interactable);
	}

	[Fact]
	public void RewardedVideoAddsTenLivesOnceAndStopsTheCountdown() {
		PlayerPrefs.SetInt(MenuManager.ballsKEY, 0);
		// Zero lives before the reload give a menu with locked mode buttons. The stubbed video
		// always finishes, so one click adds ten lives and stops the countdown; the stored values
		// become 10 lives and a countdown of 120.
		Application.LoadLevel(0);
		Assert.False(Find("ColorMode").GetComponent<Button>().interactable);
		Scenes.Wait(1.5f);
		Scenes.Click("VideoAds");
		Assert.Equal(1, Count("[ads] video shown: rewardedVideo"));
		Assert.Equal("10", TextOf("Lives"));
		Assert.True(Find("ColorMode").GetComponent<Button>().interactable && Find("SpeedMode").GetComponent<Button>().interactable);
		Scenes.Wait(3f);
		Assert.False(Find("BallTimer").activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt(MenuManager.ballsKEY, 20));
		Assert.Equal(120, PlayerPrefs.GetInt(MenuManager.newBallsTimeKEY, 0));
	}

	[Fact]
	public void GameOverShowsAnInterstitialEverySecondGameAndTheVideoEverySixth() {
		// gamesPlayed is static and survives earlier tests, so it is reset. Output is cleared
		// before each game so that Count covers only that game: interstitials follow games 2 and
		// 4, and the video replaces the interstitial after game 6.
		GameManager.gamesPlayed = 0;
		Scenes.Click("ColorMode");
		for (int game = 1; game <= 6; game++) {
			output.GetStringBuilder().Clear();
			TapWrongColour();
			Assert.Equal(game % 2 == 0 && game != 6 ? 1 : 0, Count("[ads] interstitial shown"));
			Assert.Equal(game == 6 ? 1 : 0, Count("[ads] video shown"));
			Scenes.Click("Replay");
		}
	}

	[Fact]
	public void ReplaySpendsAnotherLifeInTheSameModeAndHomeReturnsToTheMenu() {
		Scenes.Click("SpeedMode");
		TapWrongColour();
		Scenes.Click("Replay");
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(RoundOver());
		// After two rounds in speed mode, 2 of the 20 lives are spent and the rounds-played count
		// is 2.
		Assert.Equal(18, PlayerPrefs.GetInt(MenuManager.ballsKEY, 20));
		Assert.Equal(2, PlayerPrefs.GetInt(GameManager.RoundsPlayedSpeedModeKEY, 0));
		TapWrongColour();
		Scenes.Click("Home");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("18", TextOf("Lives"));
	}

	[Fact]
	public void MusicAndSoundButtonsFlipWithIconAndStoredFlag() {
		// Each click flips the volume or the two sound sources, the button sprite and the stored
		// flag. A second click restores all three.
		Scenes.Click("Music");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("MusicOff", Find("Music").GetComponent<Image>().sprite.name);
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Scenes.Click("Music");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("MusicOn", Find("Music").GetComponent<Image>().sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt("music", 0));
		Scenes.Click("Sound");
		Assert.False(Find("Sounds1").GetComponent<AudioSource>().enabled || Find("Sounds2").GetComponent<AudioSource>().enabled);
		Assert.Equal("SoundOff", Find("Sound").GetComponent<Image>().sprite.name);
		Assert.Equal(0, PlayerPrefs.GetInt("sounds", 1));
		Scenes.Click("Sound");
		Assert.True(Find("Sounds1").GetComponent<AudioSource>().enabled && Find("Sounds2").GetComponent<AudioSource>().enabled);
		Assert.Equal("SoundOn", Find("Sound").GetComponent<Image>().sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt("sounds", 0));
	}

	[Fact]
	public void ReturningToTheMenuKeepsOneMusicObject() {
		// The music object is found by its DontDestroyObject. After a game and a return to the
		// menu, only that same object remains, even though Menu builds a new one on each load.
		Func<GameObject, bool> isMusic = o => o.GetComponent<DontDestroyObject>();
		GameObject music = Host.objects.First(isMusic);
		Scenes.Click("ColorMode");
		TapWrongColour();
		Scenes.Click("Home");
		Scenes.Wait(0.1f);
		Assert.Same(music, Assert.Single(Host.objects, o => isMusic(o)));
	}

	[Fact]
	public void PoolGivesAnInactiveObjectOfTheSlotAndGrowsWhenAllAreInUse() {
		Scenes.Click("ColorMode");
		Scenes.Wait(0.02f);
		// Slot 2 gives an inactive object tagged 2. Once that object is active, the next call
		// makes one new object. Index 9, past the nine slots, gives an object tagged 0.
		GameObject first = ObjectPoolerScript.current.getPooledObject(2);
		Assert.False(first.activeSelf);
		Assert.Equal("2", first.tag);
		int before = Host.objects.Count;
		first.SetActive(true);
		GameObject grown = ObjectPoolerScript.current.getPooledObject(2);
		Assert.NotSame(first, grown);
		Assert.Equal("2", grown.tag);
		Assert.Equal(before + 1, Host.objects.Count);
		Assert.Equal("0", ObjectPoolerScript.current.getPooledObject(9).tag);
	}

	[Fact]
	public void EscapeQuitsOnTheMenuOnly() {
		Scenes.Click("ColorMode");
		// Escape is held for a single frame, since Host.Frame clears the key. It does not quit in
		// colour mode, but it does in the menu.
		Host.key = KeyCode.Escape;
		Host.Frame();
		Assert.False(Host.quit);
		Application.LoadLevel(0);
		Host.key = KeyCode.Escape;
		Host.Frame();
		Assert.True(Host.quit);
	}
}
