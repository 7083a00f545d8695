// Stand-ins for Unity's player services: Application, Time, Screen (320x480), Input (set for the
// frame by the host API in Engine), Debug (to the console) and AudioSource (no sound device here:
// Play only marks the source as playing).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SystemLanguage {
		English = 10,
		Japanese = 22,
	}

	public enum RuntimePlatform {
		OSXEditor = 0,
		OSXPlayer = 1,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application {
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }

		public static RuntimePlatform platform { get { return Engine.Platform; } }

		public static string persistentDataPath { get { return System.IO.Directory.CreateDirectory(Engine.PersistentDataPath).FullName; } }

		public static string dataPath { get { return Engine.DataPath; } }

		/// <summary>A writable cache folder (as on a desktop player: the product's folder in the system's temp folder).</summary>
		public static string temporaryCachePath { get { return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mogumon")).FullName; } }

		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}

	public static class Time {
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Reset() {
			time = 0f;
			deltaTime = 0f;
		}

		internal static void Advance() {
			deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			time += deltaTime;
			frameCount++;
		}
	}

	public static class Screen {
		public static int width { get { return 320; } }

		public static int height { get { return 480; } }
	}

	public enum KeyCode {
		None = 0,
		Escape = 27,
	}

	/// <summary>The input of one frame. The host sets it with SetMouse and PressKey before Engine.Frame.</summary>
	public static class Input {
		static bool mouseHeld, mouseWasHeld, mouseDown, mouseUp;
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		/// <summary>Host API: where the mouse is and whether its left button is held from the next frame on.</summary>
		public static void SetMouse(Vector3 position, bool held) {
			mousePosition = position;
			mouseHeld = held;
		}

		/// <summary>Host API: the key goes down in the next frame (and up after it).</summary>
		public static void PressKey(KeyCode key) { keysNext.Add(key); }

		internal static void Reset() {
			mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
			keysNext.Clear();
			keys.Clear();
			mousePosition = Vector3.zero;
		}

		internal static void BeginFrame() {
			mouseDown = mouseHeld && !mouseWasHeld;
			mouseUp = !mouseHeld && mouseWasHeld;
			keys.Clear();
			keys.UnionWith(keysNext);
			keysNext.Clear();
		}

		internal static void EndFrame() {
			mouseWasHeld = mouseHeld;
			keys.Clear();
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static bool anyKeyDown { get { return keys.Count > 0 || mouseDown; } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }

		public static void Log(object message, Object context) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class AsyncOperation : YieldInstruction {
	}

	public class AudioSource : Behaviour {
		bool playing;

		/// <summary>True from Play until Stop: there is no sound device to end it.</summary>
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }

		public void Stop() { playing = false; }
	}
}
