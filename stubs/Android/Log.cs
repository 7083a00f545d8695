// Stand-in for android.util.Log, reached through AndroidJavaClass: writes the line to the console.
using System;

namespace android.util {
	public static class Log {
		public static int i(string tag, string msg) {
			Console.WriteLine("I/" + tag + ": " + msg);
			return msg.Length;
		}
	}
}
