/*
 * Shows a vertically scrolling list of discovered Mogumon entries, builds it once in Start, and
 * handles drag, momentum, clamping and taps in Update. createMogumonList puts the cells under a
 * generated root object, 44 units apart, and pads the list to at least ten cells; scrolling moves
 * that root, not the cells. While state is OnDialog, each frame reads mouse input, applies
 * momentum, clamps the list between its limits and hides cells outside the visible band. Tapping a
 * cell opens a detail window and sets state to None until that window slides back and is
 * destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class DicMogumonListRootComponent : MonoBehaviour
{
		private enum LocalState
		{
				None,
				OnDialog,
		};

		/// <summary>
		/// Input and scrolling run only in OnDialog; None is set while a detail window is open.
		/// </summary>
		private LocalState state;

		/// <summary>
		/// Receives each vertical drag step; its Latest and MaxAbsValue are what move root during
		/// drag and momentum.
		/// </summary>
		private Local.DelayCounter dc;

		/// <summary>
		/// Every cell in display order, padding cells included; index 0 is the top cell.
		/// </summary>
		private ArrayList cellList;

		/// <summary>
		/// World-space y of the pointer ray origin at press, release, previous and current event.
		/// </summary>
		private float downPoint;
		private float upPoint;
		private float prevPoint;
		private float currentPoint;
		private bool isTouching;
		/// <summary>
		/// bottomOne stays null when fewer than ten entries are discovered, which turns off
		/// dragging, momentum and clamping.
		/// </summary>
		private GameObject topOne;
		private GameObject bottomOne;
		private GameObject root;

		/// <summary>
		/// Maps each discovered-entry cell to its zero-based Mogumon index; padding cells are not
		/// added, so tapping them opens nothing.
		/// </summary>
		private Hashtable htMogu;

		/// <summary>
		/// Defaults to a no-op so procModoru can invoke it without a null check.
		/// </summary>
		public Action OnModoruClicked = () => {};

		private void procModoru()
		{
				AppAudioMasterComponent.ButtonClick ();

				OnModoruClicked ();
		}

		private void Awake ()
		{
				dc = new Local.DelayCounter (6, 3);
				htMogu = new Hashtable ();
				state = LocalState.OnDialog;
		}

		// Use this for initialization
		private void Start ()
		{
			Texture2D dicSwipeTexture;

			if (Application.systemLanguage == SystemLanguage.Japanese) {
					dicSwipeTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_chara00") as Texture2D);
			} else {
					dicSwipeTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_chara00_us") as Texture2D);
			}

			// All three child planes share the one texture chosen by system language.
			Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "DicMogumonListModoru").CurrentTexture = dicSwipeTexture;
			Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "DicMogumonListShinka").CurrentTexture = dicSwipeTexture;
			Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "DicMogumonListBG").CurrentTexture = dicSwipeTexture;

			createMogumonList ();
		}

		// Update is called once per frame
		private void Update ()
		{
				// While this object's Slider is animating, input, momentum and clamping are all
				// paused.
				if (GetComponent<Slider> ().IsSliding) {
						return;
				}

				switch (state) {
				case LocalState.OnDialog:

						Camera cam = GameObject.FindGameObjectWithTag ("MainCamera").camera;

						if (Input.GetMouseButtonDown (0)) {
								Local.SceneHelper.MousePosition = Input.mousePosition;
								Local.SceneHelper.MousePositionRay = cam.ScreenPointToRay (Input.mousePosition);

								mouseProc (Local.SceneHelper.MOUSE_DOWN, 0);
						}

						if (Input.GetMouseButtonUp (0)) {
								Local.SceneHelper.MousePosition = Input.mousePosition;
								Local.SceneHelper.MousePositionRay = cam.ScreenPointToRay (Input.mousePosition);

								mouseProc (Local.SceneHelper.MOUSE_UP, 0);
						}

						// GetMouseButton is also true on the press frame, so a zero-length MOVED
						// step follows DOWN in that frame.
						if (Input.GetMouseButton(0)) {
								Local.SceneHelper.MousePosition = Input.mousePosition;
								Local.SceneHelper.MousePositionRay = cam.ScreenPointToRay (Input.mousePosition);

								mouseProc (Local.SceneHelper.MOUSE_MOVED, 0);
						}

						// After release, each frame feeds 0.875 of dc.MaxAbsValue back into dc and
						// moves root by dc.MaxAbsValue; adjustCells resets dc when a limit is hit,
						// which ends the drift.
						if (!isTouching && bottomOne != null) {
								dc.Save (dc.MaxAbsValue * 0.875f); // Add momentum when release mouse/finger
								root.transform.Translate (0, dc.MaxAbsValue, 0);
						}

						Local.SceneHelper.MouseProcess (this, "DicMogumonListClicked");
						// Clamping runs after the momentum step, so visibility is then decided
						// from the clamped positions.
						adjustCells ();
						cutOutfieldCells ();

						if (LocalSceneBase.CheckBackKeyDownOnce ()) {
								procModoru ();
						}
						break;
				}
		}

		/// <summary>
		/// Opens the detail window at z -900 for index idx and blocks this list's input until that
		/// window is closed.
		/// </summary>
		private void callDetailWindow (int idx)
		{
				GameObject mogumonDetail = Instantiate (LocalResourceManager.Load ("Prefabs/MogumonZukan/MogumonDetailRoot"), new Vector3 (0, 0, -900), Quaternion.identity) as GameObject;

				mogumonDetail.GetComponent<MogumonDetailRootComponent> ().SetLeftBlackMarginVisible (false);
				mogumonDetail.GetComponent<MogumonDetailRootComponent> ().TargetMogumonIndex = idx;

				state = LocalState.None;

				mogumonDetail.GetComponent<Slider> ().StartSliding ();

				mogumonDetail.GetComponent<MogumonDetailRootComponent> ().ModoruButtonClicked = (sender) => {

						// Cleanup waits for the reverse slide to end before destroying the window
						// and giving input back to the list.
						mogumonDetail.GetComponent<Slider> ().OnSlidingFinished = () => {
								Local.MonoBehaviourHelper.DestroySafety (mogumonDetail);
								Resources.UnloadUnusedAssets ();
								state = LocalState.OnDialog;
						};
						mogumonDetail.GetComponent<Slider> ().ReverseSliding ();
				};
		}

		/// <summary>
		/// Turns pointer events into scrolling and tap selection, using the y of the pointer ray
		/// origin rather than screen pixels.
		/// </summary>
		private void mouseProc (int evt, int mogudex)
		{
				switch (evt) {
				case Local.SceneHelper.MOUSE_DOWN:
						downPoint = Local.SceneHelper.MousePositionRay.origin.y;
						currentPoint = downPoint;
						prevPoint = currentPoint;
						// Resetting dc on press drops leftover momentum, so touching the list
						// stops it.
						dc.Reset ();
						isTouching = true;
						break;
				case Local.SceneHelper.MOUSE_MOVED:
						prevPoint = currentPoint;
						currentPoint = Local.SceneHelper.MousePositionRay.origin.y;
						// Without a bottom cell the list holds fewer than ten entries and does not
						// scroll.
						if (bottomOne == null) {
								break;
						}
						dc.Save (currentPoint - prevPoint);
						if (bottomOne != null) {
								root.transform.Translate (0, dc.Latest, 0);
						}
						break;
				case Local.SceneHelper.MOUSE_UP:
						prevPoint = currentPoint;
						isTouching = false;

						upPoint = Local.SceneHelper.MousePositionRay.origin.y;
						currentPoint = upPoint;
						if (bottomOne != null) {
								dc.Save (currentPoint - prevPoint);
								root.transform.Translate (0, dc.Latest, 0);
						}
						// A tap is a release within 5 units of the press and below y 188; for
						// example press at 40 and release at 43 counts, release at 46 does not.
						if (Mathf.Abs (downPoint - upPoint) < 5 && upPoint < 188) {
								AppAudioMasterComponent.ButtonClick ();
								RaycastHit[] hits = Physics.RaycastAll (Local.SceneHelper.MousePositionRay);
								foreach (RaycastHit hit in hits) {
										// The hit object is a child of a registered cell, so its
										// parent is looked up in htMogu to get the index.
										if (hit.transform.gameObject.name.Contains ("DicMogumonListCellBody") && htMogu.Contains (hit.transform.parent.gameObject)) {
												callDetailWindow ((int)htMogu [hit.transform.parent.gameObject]);
										}
								}
						}
						break;
				}
		}

		/// <summary>
		/// Keeps the top cell from going below y 166 and the bottom cell from rising above y -205;
		/// for example, top at 150 moves root up by 16, and dc is reset so momentum ends at the
		/// limit.
		/// </summary>
		private void adjustCells ()
		{
				if (topOne == null) {
						return;
				}
				if (bottomOne == null) {
						return;
				}
				if (topOne.transform.position.y < (166)) {
						root.transform.Translate (0, (166) - topOne.transform.position.y, 0);
						dc.Reset ();
						return;
				}

				if (bottomOne.transform.position.y > (-205)) {
						root.transform.Translate (0, (-205) - bottomOne.transform.position.y, 0);
						dc.Reset ();
						return;
				}
		}

		/// <summary>
		/// Hides and deactivates cells whose world y is outside -235 to 206 and restores them when
		/// they return; ActiveFlag keeps each change from repeating every frame.
		/// </summary>
		private void cutOutfieldCells ()
		{
				foreach (GameObject go in cellList) {
						Vector3 pos = go.transform.position;
						float y = pos.y;
						bool isActive = go.GetComponent<DicMogumonListCellComponent> ().ActiveFlag;


						if ((y < (-235) || y > (206)) == true) {
								if (isActive == true) {
										go.GetComponent<DicMogumonListCellComponent> ().HideContents ();
										go.GetComponent<DicMogumonListCellComponent> ().ActiveFlag = false;
										go.SetActiveRecursively (false);
								}
						} else if ((y >= (-235) && y <= (206)) == true) {
								if (isActive == false) {
										go.GetComponent<DicMogumonListCellComponent> ().RestoreContents ();
										go.GetComponent<DicMogumonListCellComponent> ().ActiveFlag = true;
										go.SetActiveRecursively (true);
								}
						}
				}
		}

		private void createMogumonList ()
		{
				UserData ud = AppHelper.GetUserData ();
				ApplicationData ad = AppHelper.GetApplicationData ();

				cellList = new ArrayList ();
				topOne = null;
				bottomOne = null;
				root = new GameObject ("cellRootTmp");
				root.transform.position = this.transform.position;
				root.transform.parent = this.transform;

				// reduceCount drops by one per discovered cell, and what remains is the number of
				// padding cells; posy starts at the top limit 166 and falls 44 per cell, so the
				// tenth cell sits at -230.
				var reduceCount = 10;
				var posy = 166f;

				for (int i = 0; i < 40; i++) {
						bool discovered = ud.GetMogumonDiscoverFlag (i);
						bool fukenkouDiscovered = ud.GetFukenkouMogumonDiscoverFlag (i);
						// discoverState is 1 for the normal flag, 2 for the fukenkou flag and 3
						// for both, and is passed to SetIcon.
						if (discovered || fukenkouDiscovered) {
								// Discovered
								int discoverState = ((discovered ? 1 : 0) + (fukenkouDiscovered ? 2 : 0));

								Mogumon mogu = ad.GetMogumonData (i);
						
								GameObject go = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/MogumonZukan/DicMogumonListCell");
								go.GetComponent<DicMogumonListCellComponent> ().SetName (i + 1, mogu.Name);
								go.GetComponent<DicMogumonListCellComponent> ().SetIcon (i, discoverState);
								go.GetComponent<DicMogumonListCellComponent> ().ActiveFlag = true;

								go.transform.position = root.transform.position;
								go.transform.parent = root.transform;
								go.transform.Translate (0, posy, 50);

								cellList.Add (go);
								htMogu.Add (go, i);

								reduceCount = reduceCount - 1;
								posy = posy - 44;
								// Cells after the tenth start hidden; cutOutfieldCells shows them
								// once they scroll into the band.
								if (reduceCount < 0) {
										go.GetComponent<DicMogumonListCellComponent> ().ActiveFlag = false;
										go.SetActiveRecursively (false);
								}
						} else {
								continue;
						}
				}
				for (int i = 0; i < reduceCount; i++) {
						GameObject go = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/MogumonZukan/DicMogumonListCell");

						go.GetComponent<DicMogumonListCellComponent> ().ClearContents ();

						go.transform.position = root.transform.position;
						go.transform.parent = root.transform;
						go.transform.Translate (0, posy, 50);

						cellList.Add (go);
						posy = posy - 44;
				}
				// bottomOne is set only when at least ten entries were discovered; with nine, one
				// padding cell is added and bottomOne stays null.
				topOne = cellList [0] as GameObject;
				if (reduceCount <= 0) {
						bottomOne = cellList [cellList.Count - 1] as GameObject;
				}
		}

		private void eventHandlerModoruButton (params object[] arg)
		{
				procModoru ();
		}
}
