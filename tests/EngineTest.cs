using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with its own data folder, Japanese, on Android.</summary>
public abstract class EngineTest : IDisposable {
	protected readonly string DataFolder;

	protected EngineTest() {
		Engine.Reset();
		DataFolder = Path.Combine(Path.GetTempPath(), "mogumon-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataFolder);
		Engine.PersistentDataPath = DataFolder;
		Engine.Language = SystemLanguage.Japanese;
	}

	/// <summary>A new start of the game on the same device: the scene is gone, the data folder stays.</summary>
	protected void Restart(SystemLanguage language) {
		Engine.Reset();
		Engine.PersistentDataPath = DataFolder;
		Engine.Language = language;
	}

	public void Dispose() {
		Engine.Reset();
		Directory.Delete(DataFolder, true);
	}

	/// <summary>The scene's main camera: orthographic, one world unit a pixel, the screen's centre at the origin.</summary>
	protected static Camera CreateMainCamera() {
		var go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -100);
		return go.AddComponent<Camera>();
	}

	/// <summary>Presses and releases the mouse over a world point, one frame each.</summary>
	protected static void ClickAt(Vector3 world) {
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Input.SetMouse(screen, true);
		Engine.Frame();
		Input.SetMouse(screen, false);
		Engine.Frame();
	}
}
