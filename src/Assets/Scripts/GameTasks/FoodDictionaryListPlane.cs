/*
 * Builds and scrolls a dictionary list of 78 food cells. Awake clones a template once per food id,
 * fills the discovered ones, blanks the rest and sets up a quad collider for touch. Each frame,
 * Update turns mouse input into Clicked events and moves a shared root by a speed that eases out
 * after release. LateUpdate then clamps the root at the list ends and hides cells outside the
 * view. A tap on a discovered cell opens a detail page and pauses input until that page has slid
 * back.
 */
using UnityEngine;
using System.Collections;
using Local;

public class FoodDictionaryListPlane : MonoBehaviour
{
	public float InputFieldTop = 320.0f;
	public float InputFieldLeft = -240.0f;
	public float InputFieldBottom = -320.0f;
	public float InputFieldRight = 240.0f;
	private LocalState state = LocalState.None;
	public bool IsOffsetLimitation = false;
	/// <summary>
	/// Collects drag deltas; Clicked uses its Latest value as the speed while dragging and its
	/// MaxAbsValue on release.
	/// </summary>
	public Local.DelayCounter counter = new Local.DelayCounter(6, 3);
	private float currentPoint;
	private float prevPoint;
	private float speed;
	private bool isTouching = false;
	private float mouseDownPointY;
	private float mouseUpPointY;
	private ArrayList cellList;
	private GameObject topCell;
	private GameObject bottomCell;
	private Mesh meshForCollider;
	private Hashtable htCells;
	public System.Action OnModoruClicked = delegate {};
	private Slider slider;
	private ApplicationData app;
	private UserData user;
	private GameObject root;

	private enum LocalState
	{
		None,
		OnDialog,
	}

	void Awake ()
	{
		this.slider = this.transform.parent.GetComponent<Slider>();
		this.app = AppHelper.GetApplicationData();
		this.user = AppHelper.GetUserData();

		// 入力範囲の当たり
		this.meshForCollider = new Mesh();
		// Two triangles span the rectangle given by the public bounds; the mesh is built once, so
		// later changes to those fields do not reshape it.
		this.meshForCollider.vertices = new Vector3[] {
			new Vector3(InputFieldLeft, InputFieldBottom, 0.0f),
			new Vector3(InputFieldRight, InputFieldBottom, 0.0f),
			new Vector3(InputFieldLeft, InputFieldTop, 0.0f),
			new Vector3(InputFieldRight, InputFieldTop, 0.0f)
		};
		this.meshForCollider.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		GetComponent<MeshCollider>().sharedMesh = this.meshForCollider;

		// たべもの 1..78 のセル: 見つけたものは名前とアイコン、ほかは空欄
		this.cellList = new ArrayList();
		this.htCells = new Hashtable();
		this.root = new GameObject("cellRootTmp");
		this.root.transform.position = this.transform.position;
		this.root.transform.parent = this.transform;
		GameObject template = Local.MonoBehaviourHelper.FindRecursively(this, "TabemonoListCell");
		// Cells are placed 44 units apart from 166 down, so food 1 sits at 166, food 2 at 122 and
		// food 78 at 166 - 44*77 = -3222 relative to the root.
		float posy = 166.0f;
		for (int i = 1; i <= 78; i++) {
			GameObject go = Instantiate(template) as GameObject;
			FoodListCell cell = go.GetComponent<FoodListCell>();
			if (this.user.IsFoodDiscovered(i)) {
				cell.FoodName = this.app.GetGameFood(i).Name;
				cell.SetFoodIconIndex(i);
				this.htCells.Add(go, i);
			} else {
				cell.EmptyFlag = true;
				cell.ClearContents();
				// Undiscovered cells get no htCells entry and no active collider, so a tap can
				// never look one up.
				go.transform.Find("TabemonoCellBody").GetComponent<MeshCollider>().enabled = false;
			}
			cell.ActiveFlag = true;
			go.transform.position = this.root.transform.position;
			go.transform.parent = this.root.transform;
			go.transform.Translate(0.0f, posy, 50.0f);
			this.cellList.Add(go);
			posy -= 44.0f;
		}
		Destroy(template);
		this.topCell = this.cellList[0] as GameObject;
		this.bottomCell = this.cellList[this.cellList.Count - 1] as GameObject;
		this.state = LocalState.OnDialog;
	}

	void Update ()
	{
		// While this panel's own slider is moving, input, coasting and movement are all skipped.
		if (this.slider.IsSliding) {
			return;
		}
		switch (this.state) {
		case LocalState.OnDialog:
			Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
			if (Input.GetMouseButtonDown(0)) {
				Local.SceneHelper.MousePosition = Input.mousePosition;
				Local.SceneHelper.MousePositionRay = mainCamera.ScreenPointToRay(Input.mousePosition);
				this.Clicked(Local.SceneHelper.MOUSE_DOWN, 0);
			}
			if (Input.GetMouseButtonUp(0)) {
				Local.SceneHelper.MousePosition = Input.mousePosition;
				Local.SceneHelper.MousePositionRay = mainCamera.ScreenPointToRay(Input.mousePosition);
				this.Clicked(Local.SceneHelper.MOUSE_UP, 0);
			}
			// GetMouseButton is also true on the press frame, so a press sends MOUSE_DOWN and then
			// a zero-delta MOUSE_MOVED in the same frame.
			if (Input.GetMouseButton(0)) {
				Local.SceneHelper.MousePosition = Input.mousePosition;
				Local.SceneHelper.MousePositionRay = mainCamera.ScreenPointToRay(Input.mousePosition);
				this.Clicked(Local.SceneHelper.MOUSE_MOVED, 0);
			}
			
			Local.SceneHelper.MouseProcess(this, "FoodDictionaryClicked");

			if (LocalSceneBase.CheckBackKeyDownOnce()) {
				this.procModoru();
			}
			break;
		}
		if (this.bottomCell != null) {

			// 移動中の場合、徐々に減速させる…イーズアウト。
			if (!this.isTouching) {
				// Each frame without a touch, the speed loses an eighth, for example 8 to 7 to
				// 6.125, so a flick coasts to a stop.
				this.speed *= 0.875f;
			}
			
			// This runs in every state, so coasting goes on while a detail page is open.
			root.transform.Translate(0.0f, speed, 0.0f);
		}
	}

	private void LateUpdate ()
	{
		if (this.bottomCell == null){	return;}
		if (this.state == LocalState.OnDialog) {
			// This runs after Update's move, so any overshoot is fixed before rendering. The first
			// cell may not drop below 166 and the last may not rise above -205. Hitting either
			// edge clears the speed and the counter.
			if (this.topCell.transform.position.y < 166f) {
				root.transform.Translate(0.0f, 166.0f - this.topCell.transform.position.y, 0.0f);
				this.counter.Reset ();
				this.speed = 0.0f;
			} else if (this.bottomCell.transform.position.y > -205f) {
				root.transform.Translate(0.0f, -205.0f - this.bottomCell.transform.position.y, 0.0f);
				this.counter.Reset ();
				this.speed = 0.0f;
			}
		}
		this.cutOutCells ();
	}
	
	/// <summary>
	/// Input stays off until the page's reverse slide finishes.
	/// </summary>
	private void onCellClick (int foodid)
	{
		this.state = LocalState.None;
		Vector3 pos = new Vector3 (320, 0, -900);
		GameObject goDetailPage = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/TabemonoZukan/TabemonoZukanDetailPage", pos);
		FoodDetailPage page = goDetailPage.GetComponentInChildren<FoodDetailPage> ();
		GameFood food = this.app.GetGameFood(foodid);
		page.FoodName = food.Name;
		page.FoodManzoku = food.Manzoku;
		page.FoodRare = food.Rare;
		page.Home = food.Home;
		page.Rich = food.Rich;
		page.Slim = food.Slim;
		page.Spicy = food.Spicy;
		page.Stamina = food.Stamina;
		page.Sweet = food.Sweet;
		page.Description = Local.StringHelper.ReplaceSpecialChar(food.Text);
		page.SetFoodImagePath (ProgramData.CreateFoodResourcePath (foodid));
		// The return button only reverses the slide; the page is destroyed, unused assets are
		// unloaded and input comes back once that slide ends.
		page.OnModoruButton = delegate {
			goDetailPage.GetComponent<Slider>().OnSlidingFinished = delegate {
				goDetailPage.DestroySafety();
				Resources.UnloadUnusedAssets();
				this.state = LocalState.OnDialog;
			};
			goDetailPage.GetComponent<Slider>().ReverseSliding();
		};
		goDetailPage.GetComponent<Slider>().StartSliding();

	}

	public void Clicked (int evt, int foodid)
	{
		// Rays above y 200 are ignored, but a release there still clears isTouching so coasting is
		// not left frozen.
		if (Local.SceneHelper.MousePositionRay.origin.y > 200.0f) {
			if (evt == Local.SceneHelper.MOUSE_UP) isTouching = false;
			return;
		}
		switch (evt) {
		case Local.SceneHelper.MOUSE_DOWN:
			currentPoint = Local.SceneHelper.MousePositionRay.origin.y;
			mouseDownPointY = currentPoint;
			prevPoint = currentPoint;
			this.counter.Reset ();
			speed = 0.0f;
			isTouching = true;
			break;
		case Local.SceneHelper.MOUSE_MOVED:
			prevPoint = currentPoint;
			currentPoint = Local.SceneHelper.MousePositionRay.origin.y;
			this.counter.Save(currentPoint - prevPoint);
			speed = this.counter.Latest;
			break;
		case Local.SceneHelper.MOUSE_UP:
			prevPoint = currentPoint;
			mouseUpPointY = Local.SceneHelper.MousePositionRay.origin.y;
			currentPoint = mouseUpPointY;
			this.counter.Save(currentPoint - prevPoint);
			speed = this.counter.MaxAbsValue;
			isTouching = false;
			// A press and release within 5 units counts as a tap. If the speed is still above 3,
			// the tap only stops the fling; otherwise each hit whose name contains TabemonoCell
			// opens the page for its food id.
			if (Mathf.Abs(mouseDownPointY - mouseUpPointY) < 5.0f) {
				if (Mathf.Abs(this.speed) > 3.0f) {
					this.speed = 0.0f;
				} else {
				AppAudioMasterComponent.ButtonClick();
					RaycastHit[] hits = Physics.RaycastAll (Local.SceneHelper.MousePositionRay);
					foreach (RaycastHit hit in hits) {
						if (hit.transform.gameObject.name.Contains ("TabemonoCell")) {
							// htCells is keyed by the cell root, which is the parent of the hit
							// body.
							onCellClick ((int)htCells [hit.transform.parent.gameObject]);
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Cells outside y -260..240 are turned off, and turned back on once inside. ActiveFlag records
	/// the current state, so SetActiveRecursively runs only on a change.
	/// </summary>
	private void cutOutCells ()
	{
		foreach (GameObject go in this.cellList) {
			float y = go.transform.position.y;
			FoodListCell cell = go.GetComponent<FoodListCell>();
			if (y < -260.0f || y > 240.0f) {
				if (cell.ActiveFlag) {
					cell.ActiveFlag = false;
					go.SetActiveRecursively(false);
					continue;
				}
			}
			if (y > -260.0f && y < 240.0f && cell.ActiveFlag == false) {
				cell.ActiveFlag = true;
				go.SetActiveRecursively(true);
			}
		}
	}
	
	private void procModoru ()
	{
		AppAudioMasterComponent.ButtonClick();
		this.OnModoruClicked ();
	}
	
	void Start ()
	{
		Texture2D tex;
		// One atlas is chosen by system language and shared by three planes under the parent.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			tex = LocalResourceManager.Load("Drawable/Dictionary/dic_food00") as Texture2D;
		} else {
			tex = LocalResourceManager.Load("Drawable/Dictionary/dic_food00_us") as Texture2D;
		}
		Local.TransformHelper.FindChildComponentRecursively<SimpleTexturePlane>(this.transform.parent, "MainBG").CurrentTexture = tex;
		Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this.transform.parent, "TabemonoZukanListModoruButton").CurrentTexture = tex;
		Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this.transform.parent, "TabemonoFrame").CurrentTexture = tex;
	}
	
	void OnDestroy ()
	{
		// A Mesh made at runtime is not freed with its GameObject, so the collider mesh from Awake
		// is destroyed here.
		this.meshForCollider.DestroySafety ();
	}
	
	/// <summary>
	/// Button handler that takes the same path as the back key.
	/// </summary>
	private void onModoruButtonClicked (params object[] arg)
	{
		this.procModoru ();
	}

}
