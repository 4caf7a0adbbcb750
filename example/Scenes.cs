// The scenes of the game, built in code as the three Unity scenes would create their objects,
// set the scripts' fields and wire the buttons; and the touches the player turns into messages.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>The nine tile colours; the prefab of pool slot i has tag i.</summary>
	public static readonly (string name, Color color)[] colors = {
		("Red", new Color(1f, 0f, 0f, 1f)), ("Green", new Color(0f, 1f, 0f, 1f)), ("Blue", new Color(0f, 0f, 1f, 1f)),
		("Yellow", new Color(1f, 1f, 0f, 1f)), ("Purple", new Color(0.5f, 0f, 0.5f, 1f)), ("Orange", new Color(1f, 0.5f, 0f, 1f)),
		("Cyan", new Color(0f, 1f, 1f, 1f)), ("Pink", new Color(1f, 0.4f, 0.7f, 1f)), ("Brown", new Color(0.5f, 0.25f, 0f, 1f)),
	};

	/// <summary>
	/// Maps each level index to its builder. Levels 1 and 2 share Game, which tells them apart by
	/// Application.loadedLevel; Host.Load sets that value before it calls the builder.
	/// </summary>
	public static void Register() {
		Host.scenes[0] = Menu;
		Host.scenes[1] = Game;
		Host.scenes[2] = Game;
	}

	/// <summary>
	/// Runs while Host.Load holds its building flag. The scripts created here get Awake and
	/// OnEnable only after the builder returns, by which time every field below is assigned.
	/// </summary>
	static void Menu() {
		GameObject musicObject = Obj("Music");
		AudioSource music = musicObject.AddComponent<AudioSource>();
		musicObject.AddComponent<DontDestroyObject>();
		musicObject.AddComponent<GoogleAnalytics>();
		MenuManager menu = Add<MenuManager>("MenuManager");
		UIFunctions ui = Add<UIFunctions>("UIFunctions");
		// Lane transforms sit at x -1.5, 0 and 1.5, all at y 6. Show turns x back into lane 1 to 3
		// by rounding x / 1.5 and adding 2.
		menu.lane1 = Lane(-1.5f);
		menu.lane2 = Lane(0f);
		menu.lane3 = Lane(1.5f);
		// The lambdas hold ui, so each mode button loads its own level through UIFunctions.
		menu.colorMode = Btn("ColorMode", () => ui.LoadLevel(1));
		menu.speedMode = Btn("SpeedMode", () => ui.LoadLevel(2));
		Btn("NewGame", ui.NewGame);
		menu.VideoAdsBtn = Btn("VideoAds", menu.WatchIncentiveAds, false);
		menu.ballTimer = Add<Text>("BallTimer", false);
		menu.livesTxt = Add<Text>("Lives");
		ui.music = music;
		ui.sounds1 = Add<AudioSource>("Sounds1");
		ui.sounds2 = Add<AudioSource>("Sounds2");
		ui.soundOnImg = Art("SoundOn");
		ui.soundOffImg = Art("SoundOff");
		ui.musicOnImg = Art("MusicOn");
		ui.musicOffImg = Art("MusicOff");
		ui.musicBtn = Btn("Music", ui.musicOff);
		ui.soundBtn = Btn("Sound", ui.sounds);
		// The panel starts inactive, so its text children stay hidden until Stats activates the
		// panel, even though each child is active itself. CloseStats is inside the panel, so it is
		// reachable only while the panel shows.
		GameObject panel = Obj("Statistics", false);
		ui.ColorRoundsPlayed = Add<Text>("ColorRoundsPlayed", true, panel);
		ui.HSColorMode = Add<Text>("HSColorMode", true, panel);
		ui.MaxColors = Add<Text>("MaxColors", true, panel);
		ui.TotalColors = Add<Text>("TotalColors", true, panel);
		ui.SpeedRoundPlayed = Add<Text>("SpeedRoundPlayed", true, panel);
		ui.HSSpeedMode = Add<Text>("HSSpeedMode", true, panel);
		Btn("Stats", () => ui.ShowObject(panel));
		Btn("CloseStats", () => ui.HideObject(panel), true, panel);
		Btn("MoreGames", ui.MoreGames);
		Btn("RateUs", ui.RateUS);
		Btn("Leaderboard", ui.showLeaderBoard);
		Btn("Quit", ui.Quit);
		Fill(Add<ObjectPoolerScriptMenu>("ObjectPoolerScriptMenu"));
	}

	/// <summary>Colour mode (scene 1, with the barrier) and speed mode (scene 2).</summary>
	static void Game() {
		GameManager game = Add<GameManager>("GameManager");
		MenuManager menu = Add<MenuManager>("MenuManager");
		UIFunctions ui = Add<UIFunctions>("UIFunctions");
		// The chained assignment gives GameManager and MenuManager the same three lane transforms.
		game.lane1 = menu.lane1 = Lane(-1.5f);
		game.lane2 = menu.lane2 = Lane(0f);
		game.lane3 = menu.lane3 = Lane(1.5f);
		// Nine top tiles are made, and only TopTile0 is active at first.
		game.TopTiles = Enumerable.Range(0, 9).Select(i => Add<Image>("TopTile" + i, i == 0)).ToArray();
		Text score = Add<Text>("Score");
		score.text = "0";
		score.gameObject.AddComponent<Animation>();
		game.scoreTxt = score.gameObject;
		// The round-over buttons start inactive, and GameManager keeps them as GameObjects.
		game.replayBtn = Btn("Replay", ui.ReloadLevel, false).gameObject;
		game.homeBtn = Btn("Home", ui.Home, false).gameObject;
		game.rateUsBtn = Btn("RateUs", ui.RateUS, false).gameObject;
		menu.VideoAdsBtn = Btn("VideoAds", menu.WatchIncentiveAds, false);
		game.videoAdsBtn = menu.VideoAdsBtn.gameObject;
		// loadedLevel is 1 only in colour mode, so speed mode leaves game.barrier null.
		if (Application.loadedLevel == 1) {
			game.barrier = Obj("Barrier", false);
			game.barrier.transform.position = new Vector3(0f, -4f, 0f);
		}
		// ColorPanel is made a child of ColorPanelParent, which carries the Animation; ColorPanel
		// gets its own Animator next.
		game.colorPanel = Add<Image>("ColorPanel", true, Add<Animation>("ColorPanelParent").gameObject).gameObject;
		game.colorPanel.AddComponent<Animator>();
		game.scoreIncrementClip = new AnimationClip();
		game.ckdT1 = Art("CrackedTile1");
		game.ckdT2 = Art("CrackedTile2");
		game.ckdT3 = Art("CrackedTile3");
		game.NTile = Art("Tile");
		game.tileBreak = Add<AudioSource>("TileBreak");
		game.newTileSound = Add<AudioSource>("NewTileSound");
		game.menuManager = menu;
		menu.ballTimer = Add<Text>("BallTimer", false);
		Fill(Add<ObjectPoolerScript>("ObjectPoolerScript"));
	}

	/// <summary>
	/// A null parent makes a root object. Called from a builder, SetActive wakes nothing, since
	/// Host.building is set.
	/// </summary>
	static GameObject Obj(string name, bool active = true, GameObject parent = null) {
		GameObject obj = new GameObject(name);
		obj.SetActive(active);
		obj.transform.parent = parent?.transform;
		return obj;
	}

	static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component, new() {
		return Obj(name, active, parent).AddComponent<T>();
	}

	/// <summary>
	/// Each button also gets an Image, which Show reads for its colour.
	/// </summary>
	static Button Btn(string name, Action click, bool active = true, GameObject parent = null) {
		Button button = Add<Button>(name, active, parent);
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(click);
		return button;
	}

	static Transform Lane(float x) {
		Transform lane = Obj("Lane").transform;
		lane.position = new Vector3(x, 6f, 0f);
		return lane;
	}

	/// <summary>Blank stand-in for the missing art.</summary>
	static Sprite Art(string name) {
		return new Sprite { name = name };
	}

	/// <summary>The tile prefabs: inactive, named after their colour, tagged with their slot.</summary>
	static void Fill(MonoBehaviour pool) {
		// Slot i gets tag i and is stored by reflection in the pool's public field
		// pooledObjectType(i+1). For example, Red is slot 0 and goes to pooledObjectType1, so the
		// pool type must declare all nine fields. The tiles stay inactive and serve only as
		// originals to copy.
		for (int i = 0; i < colors.Length; i++) {
			GameObject tile = Obj(colors[i].name, false);
			tile.tag = string.Empty + i;
			tile.AddComponent<SpriteRenderer>().color = colors[i].color;
			tile.AddComponent<TileScript>();
			pool.GetType().GetField("pooledObjectType" + (i + 1)).SetValue(pool, tile);
		}
	}

	/// <summary>A touch on a falling tile: pressed, then released.</summary>
	public static void Tap(GameObject tile) {
		// Inactive objects and objects without TileScript are ignored. SendMessage calls each
		// method on every script of the tile that declares it.
		if (tile.activeInHierarchy && tile.GetComponent<TileScript>()) {
			tile.SendMessage("OnMouseDown");
			tile.SendMessage("OnMouseUp");
		}
	}

	/// <summary>Clicks the active button of that name; a hidden or locked one does nothing.</summary>
	public static void Click(string name) {
		// Takes the first match in creation order; with no match, the ?. makes the call a no-op.
		Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() is Button b && b.interactable)?.GetComponent<Button>().onClick.Invoke();
	}

	public static void Wait(float seconds) {
		// Wait counts frames at 60 per second: 0.1 gives 6 frames, and 0.02 rounds 1.2 down to 1.
		// Each frame adds Time.deltaTime to game time, so with a timeScale of 0.5, one second of
		// frames is half a second of game time. It stops early once quit is set.
		for (int i = (int)Math.Round(seconds * 60); i > 0 && !Host.quit; i--) {
			Host.Frame();
		}
	}

	public static string ColorName(Color c) {
		// Compares r, g and b exactly and ignores alpha. An Image's default white (1, 1, 1)
		// matches no entry, so the result is null and Show prints no image line for it.
		return colors.Where(k => k.color.r == c.r && k.color.g == c.g && k.color.b == c.b).Select(k => k.name).FirstOrDefault();
	}
}
