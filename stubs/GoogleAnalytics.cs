// Stand-in for the analytics plug-in: the first instance that wakes is kept, and a logged screen
// is printed.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake() {
		if (!instance) {
			instance = this;
		}
	}

	public void LogScreen(string title) {
		Console.WriteLine("[analytics] " + title);
	}
}
