// Stand-in for the game's Android activity jp.co.talroto.Mogumon.LocalMogumonExtActivity (its Java
// side, which shows the ads and reads the device's sound mode), reached through AndroidJavaClass.
// It keeps whether ads are shown, and answers mannerMode from the device's silent setting.
namespace jp.co.talroto.Mogumon {
	public static class LocalMogumonExtActivity {
		/// <summary>Whether the ad banner is shown (set by the game's setShowAds).</summary>
		public static bool AdsShown { get; private set; }

		/// <summary>The device's silent ("manner") setting; off unless a test sets it.</summary>
		public static bool SilentMode { get; set; }

		internal static void Reset() {
			AdsShown = false;
			SilentMode = false;
		}

		public static void setShowAds(bool show) { AdsShown = show; }

		public static int mannerMode() { return SilentMode ? 1 : 0; }
	}
}
