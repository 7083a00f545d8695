/*
 * Formats seconds as hours, minutes and seconds; 3725 gives "01:02:05".
 */
namespace Local {
	public static class IntHelper {
		/// <summary>秒数を "HH:MM:SS" に.</summary>
		public static string ToHHMMSSString(int seconds) {
			return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
	}
}
