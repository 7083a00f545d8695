/*
 * Checks the framework pieces the scenes share: mouse dispatch through SceneHelper.MouseProcess
 * and MouseEventListener, the scene base's back key and late procs, the menu-button chain,
 * AnimationNumber counting and the cache path. Hit targets are hand-built 20x20 quads with
 * MeshColliders, and Listen wires a MouseEventListener with the message it answers, the object and
 * method it calls, whether it fires on each event and the argument it passes. The test scene
 * records each frame's event code and two back-key reads so the tests can compare whole sequences.
 */
using System.Collections.Generic;
using Local;
using UnityEngine;
using Xunit;

/// <summary>The framework: the cache path, the scene base, the mouse input and its listener, the menu buttons, AnimationNumber.</summary>
public class FrameworkTests : EngineTest {
	/// <summary>
	/// Calls CheckBackKeyDownOnce twice each frame so the tests can see that the second call in a
	/// frame returns false.
	/// </summary>
	class TestScene : LocalSceneBase {
		public readonly List<int> Events = new List<int>();
		public readonly List<bool> BackKeys = new List<bool>();
		/// <summary>
		/// Set through OnMenuButtonClicked, a private method reached only by message; the
		/// menu-button test expects the click to land here.
		/// </summary>
		public GameMenuButtonsComponent.MenuButtonState Menu;

		protected override void onUpdate() {
			int evt = SceneHelper.MouseProcess(this);
			if (evt != 0) Events.Add(evt);
			BackKeys.Add(CheckBackKeyDownOnce());
			BackKeys.Add(CheckBackKeyDownOnce());
		}

		void OnMenuButtonClicked(GameMenuButtonsComponent.MenuButtonState s) { Menu = s; }
	}

	class Receiver : MonoBehaviour {
		public readonly List<string> Calls = new List<string>();
		void Clicked(int i) { Calls.Add("Clicked " + i); }
		/// <summary>
		/// Records only the first of the params arguments.
		/// </summary>
		void eventHandlerDrag(params object[] arg) { Calls.Add("eventHandlerDrag " + arg[0]); }
		void callContents(int id) { Calls.Add("callContents " + id); }
	}

	/// <summary>A 20x20 quad with a MeshCollider, built by hand.</summary>
	static GameObject Quad(string name, float x) {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		var mesh = new Mesh();
		// Vertices span ±10 around the object's position, so a point within 10 units of it in x
		// and y hits; the object has no renderer unless a test adds one.
		mesh.vertices = new[] { new Vector3(-10, -10, 0), new Vector3(10, -10, 0), new Vector3(-10, 10, 0), new Vector3(10, 10, 0) };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
		go.AddComponent<MeshCollider>().sharedMesh = mesh;
		return go;
	}

	static void Listen(GameObject go, string message, GameObject target, string method, bool everyEvent, int argument) {
		var l = go.AddComponent<MouseEventListener>();
		l.Message = message;
		l.Target = target;
		l.Method = method;
		l.EveryEvent = everyEvent;
		l.Argument = argument;
	}

	[Fact]
	public void MouseProcessDeliversPressDragAndReleaseToTheObjectUnderTheMouse() {
		CreateMainCamera();
		var scene = new GameObject("Scene").AddComponent<TestScene>();
		var here = Quad("Here", 0);
		var hereReceiver = here.AddComponent<Receiver>();
		var menu = new GameObject("Menu").AddComponent<Receiver>();
		// Three listeners on one object: one forwards callContents with 4 to the menu once, one
		// with a null Target calls eventHandlerDrag on this same object at each event, and one
		// waits for "Other", a message no click sends here.
		Listen(here, "Clicked", menu.gameObject, "callContents", false, 4);
		Listen(here, "Clicked", null, "eventHandlerDrag", true, 0);
		Listen(here, "Other", menu.gameObject, "callContents", false, 9);
		var elsewhere = Quad("Elsewhere", 100).AddComponent<Receiver>();

		Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(5, 5, 0));
		Input.SetMouse(screen, true);
		// Holding for two frames then releasing for two yields down, moved and up, in that order.
		Engine.RunFrames(2);
		Input.SetMouse(screen, false);
		Engine.RunFrames(2);

		Assert.Equal(new[] { SceneHelper.MOUSE_DOWN, SceneHelper.MOUSE_MOVED, SceneHelper.MOUSE_UP }, scene.Events);
		// Clicked gets 1, 2 and 3 across the three events, each followed by eventHandlerDrag with
		// the same value, while the quad at x 100 gets nothing.
		Assert.Equal(new[] { "Clicked 1", "eventHandlerDrag 1", "Clicked 2", "eventHandlerDrag 2", "Clicked 3", "eventHandlerDrag 3" }, hereReceiver.Calls);
		Assert.Equal(new[] { "callContents 4" }, menu.Calls);
		Assert.Empty(elsewhere.Calls);
		// The ray starts at the world x of the pressed point, 5.
		Assert.Equal(5f, SceneHelper.MousePositionRay.origin.x, 3);
	}

	[Fact]
	public void MouseProcessSkipsAPlaneWhoseRendererIsHidden() {
		CreateMainCamera();
		new GameObject("Scene").AddComponent<TestScene>();
		var plane = Quad("Plane", 0);
		var receiver = plane.AddComponent<Receiver>();
		var menu = new GameObject("Menu").AddComponent<Receiver>();
		Listen(plane, "Clicked", menu.gameObject, "callContents", false, 4);
		var renderer = plane.AddComponent<MeshRenderer>();

		renderer.enabled = false;
		// With the renderer disabled the quad is skipped, so neither its own receiver nor the
		// forwarded listener hears anything.
		ClickAt(Vector3.zero);
		Assert.Empty(receiver.Calls);
		Assert.Empty(menu.Calls);
		renderer.enabled = true;
		ClickAt(Vector3.zero);
		// ClickAt presses and releases on consecutive frames with no held frame, so only 1 and 3
		// arrive, without the 2 seen when the press was held.
		Assert.Equal(new[] { "Clicked 1", "Clicked 3" }, receiver.Calls);
		Assert.Equal(new[] { "callContents 4" }, menu.Calls);
	}

	[Fact]
	public void MenuButtonClickReachesTheSceneWithItsState() {
		CreateMainCamera();
		var scene = new GameObject("Scene").AddComponent<TestScene>();
		var root = new GameObject("MenuButtons");
		var names = new[] { "ButtonMap", "ButtonShiiku", "ButtonOmise", "ButtonZukan", "ButtonGuide" };
		var parts = new[] { AppUIPlane.AppUIName.ButtonMapH, AppUIPlane.AppUIName.ButtonShiikuH, AppUIPlane.AppUIName.ButtonOmiseH,
			AppUIPlane.AppUIName.ButtonZukanH, AppUIPlane.AppUIName.ButtonGuideH };
		var states = new[] { GameMenuButtonsComponent.MenuButtonState.Map, GameMenuButtonsComponent.MenuButtonState.Shiiku,
			GameMenuButtonsComponent.MenuButtonState.Omise, GameMenuButtonsComponent.MenuButtonState.Zukan, GameMenuButtonsComponent.MenuButtonState.Asobikata };
		var buttons = new GameMenuButtonComponent[5];
		for (int i = 0; i < 5; i++) {
			var go = new GameObject(names[i]);
			go.transform.parent = root.transform;
			// Buttons sit at x -128, -64, 0, 64 and 128; the click at x 64 hits index 3,
			// ButtonZukan.
			go.transform.localPosition = new Vector3(-128 + 64 * i, -200, 0);
			buttons[i] = go.AddComponent<GameMenuButtonComponent>();
			buttons[i].Parts = parts[i];
			// Each listener passes its button's state as an int to menuButtonClicked on the root,
			// which the test expects to reach the scene.
			Listen(go, "Clicked", root, "menuButtonClicked", false, (int)states[i]);
		}
		root.AddComponent<GameMenuButtonsComponent>().SetButtonState(GameMenuButtonsComponent.MenuButtonState.Map, 1);
		Engine.Frame();

		ClickAt(new Vector3(64, -200, 0));

		Assert.Equal(GameMenuButtonsComponent.MenuButtonState.Zukan, scene.Menu);
		// The clicked button switches to its T parts while the others keep their H parts, even
		// ButtonMap, set as the current state beforehand.
		Assert.Equal(AppUIPlane.AppUIName.ButtonZukanT, buttons[3].Parts);
		Assert.Equal(AppUIPlane.AppUIName.ButtonMapH, buttons[0].Parts);
	}

	[Fact]
	public void SceneBaseRunsLateProcsOnceAndGivesTheBackKeyToTheFirstCaller() {
		var scene = new GameObject("Scene").AddComponent<TestScene>();
		int runs = 0;
		scene.AddOnLateUpdateOnceProc(() => runs++);
		Input.PressKey(KeyCode.Escape);
		Engine.RunFrames(2);

		// The proc added once runs once over the two frames.
		Assert.Equal(1, runs);
		// With Escape pressed over two frames, only the first call in the first frame reports it:
		// true, then three falses.
		Assert.Equal(new[] { true, false, false, false }, scene.BackKeys);
	}

	[Fact]
	public void AnimationNumberCountsToItsTargetAndStops() {
		var teku = new AnimationNumber(0, 6);
		teku.SetNumber(60);
		teku.Update();
		Assert.True(teku.IsAnimating);
		// The values match a step of one sixth of the gap per Update: 60 / 6 gives 10 after the
		// first Update, and 60 after six.
		Assert.Equal(10, teku.DisplayValue);
		Assert.Equal(60, teku.CurrentValue);

		// 同じ値を毎フレーム設定しても数え直さない
		for (int i = 0; i < 5; i++) {
			teku.SetNumber(60);
			teku.Update();
		}
		Assert.False(teku.IsAnimating);
		Assert.Equal(60, teku.DisplayValue);

		teku.SetNumber(0);
		teku.Update();
		// Counting back toward 0 takes one step of 10, leaving 50.
		Assert.Equal(50f, teku.RealDisplayValue, 3);
		// Passing true sets the value at once and ends the animation.
		teku.SetNumber(7, true);
		Assert.False(teku.IsAnimating);
		Assert.Equal(7, teku.DisplayValue);
	}

	[Fact]
	public void CachePathOnAndroidIsTheWritableCacheFolderNotTheGameData() {
		string path = FrameworkUtility.GetCachePath();
		Assert.Equal(Application.temporaryCachePath, path);
		Assert.NotEqual(Application.dataPath, path);
	}
}
