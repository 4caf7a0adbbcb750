// The start: does the Unity player's part for the scripts in src/. It registers the scenes, loads
// the menu, then takes commands from standard input, one a line: show, wait S, tap ID, click NAME,
// key escape, quit. A number after the command seeds Random, so a session can be repeated.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

if (args.Length > 0) {
	UnityEngine.Random.InitState(int.Parse(args[0]));
}
Scenes.Register();
Application.LoadLevel(0);
string line;
while (!Host.quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Trim().Split(' ', 2);
	string arg = words.Length > 1 ? words[1] : string.Empty;
	switch (words[0]) {
	case "show":
		Show();
		break;
	case "wait":
		Scenes.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
		break;
	case "tap":
		if (int.TryParse(arg, out int id) && id >= 0 && id < Host.objects.Count) {
			Scenes.Tap(Host.objects[id]);
		}
		break;
	case "click":
		Scenes.Click(arg);
		break;
	case "key" when arg == "escape":
		Host.key = KeyCode.Escape;
		Host.Frame();
		break;
	case "quit":
		Host.quit = true;
		break;
	case "":
		break;
	default:
		Console.WriteLine("commands: show, wait S, tap ID, click NAME, key escape, quit");
		break;
	}
}

static void Show() {
	Console.WriteLine("scene " + Application.loadedLevel + ", mode " + UIFunctions.mode);
	foreach (GameObject o in Host.objects.FindAll(o => o.activeInHierarchy)) {
		if (o.GetComponent<Text>() is Text text) {
			Console.WriteLine("text " + o.name + ": " + text.text);
		}
		if (o.GetComponent<Button>() is Button button) {
			Console.WriteLine("button " + o.name + (button.interactable ? string.Empty : " locked"));
		}
		if (o.GetComponent<Image>() is Image image && Scenes.ColorName(image.color) is string color) {
			Console.WriteLine("image " + o.name + " " + color);
		}
		if (o.GetComponent<TileScript>()) {
			Vector3 p = o.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "tile {0} {1} tag {2} lane {3} y {4:0.0}", Host.objects.IndexOf(o), o.name, o.tag, (int)Math.Round(p.x / 1.5f) + 2, p.y));
		}
	}
}
