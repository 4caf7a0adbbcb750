// Stand-in for Unity Ads: no video plays here. It prints what it does, and a shown ad always
// reports Finished to the caller's callback.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) {
			isInitialized = true;
			Console.WriteLine("[ads] initialized " + gameId);
		}

		public static bool IsReady() {
			return isInitialized;
		}

		public static bool IsReady(string zone) {
			return isInitialized;
		}

		public static void Show() {
			Console.WriteLine("[ads] video shown");
		}

		public static void Show(string zone, ShowOptions options) {
			Console.WriteLine("[ads] video shown: " + zone);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
