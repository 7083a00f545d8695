// Stand-in for android.util.Log, reached through AndroidJavaClass: writes the line to the console.
using System;

namespace android.util {
	public static class Log {
		public static int i(string tag, string msg) { return Write("I", tag, msg); }

		public static int d(string tag, string msg) { return Write("D", tag, msg); }

		public static int e(string tag, string msg) { return Write("E", tag, msg); }

		static int Write(string level, string tag, string msg) {
			Console.WriteLine(level + "/" + tag + ": " + msg);
			return msg.Length;
		}
	}
}
