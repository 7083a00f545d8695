// Unity の代わりに最初のシーン "Logo" を読み込む: シーンの二つのオブジェクト（MainCamera と LogoScene）を作り、
// 次のレベルを求められるまでフレームを回し、起こったことを表示して終了する（終了で GameDataInstance が保存する）。
using System;
using System.IO;
using UnityEngine;

static class Program {
	static int Main() {
		string folder = Application.persistentDataPath;
		// The FileInfo is made before any frame runs; Refresh after Quit makes Length report the
		// file as written on quit.
		var save = new FileInfo(Path.Combine(folder, "savedata"));

		// Logo シーン
		var camera = new GameObject("Main Camera");
		// Camera.main finds the camera by this tag, and SceneHelper casts its mouse rays from it.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		new GameObject("LogoScene").AddComponent<LogoScene>();

		// Gives up quietly after 1000 frames; the exit code at the end reports whether Title was
		// asked for.
		Engine.RunUntil(() => Engine.RequestedLevel == "Title", 1000);

		ApplicationData ad = GameDataInstance.TryLoad().CurrentApplicationData;
		Console.WriteLine("language: " + Application.systemLanguage);
		Console.WriteLine("data loaded: mogumon 0 \"" + ad.GetMogumonData(0).Name + "\", food 1 \"" + ad.GetGameFood(1).Name + "\", item 1 \"" + ad.GetGameItem(1).Name + "\"");
		UserData ud = AppHelper.GetUserData();
		Console.WriteLine("save data in " + folder + ": teku " + ud.GetTeku() + ", mogumons " + ud.GetMogumons());
		Console.WriteLine("level asked for: " + (Engine.RequestedLevel ?? "(none)"));

		Engine.Quit();
		save.Refresh();
		Console.WriteLine("saved: " + save.FullName + " (" + save.Length + " bytes)");
		return Engine.RequestedLevel == "Title" ? 0 : 1;
	}
}
