/*
 * Runs an animated popup that lists the player's items as scrollable cells and shows the stats of
 * the tapped item. Awake caches child meshes and computes per-tick steps. The first Update hides
 * everything and builds the cells through ReloadItems. Later Updates call UpdateFrame while
 * IsAnimationActive is true. Once fade-in ends, UpdateFrame hands each tick to adjustCells, which
 * turns mouse input into dragging, inertia, clamping and culling of the cells. Closing sets
 * DialogResult and switches Direction to FadeOut. The end of fade-out resets the pose and raises
 * ReizoukoClosed.
 */
using System;
using System.Collections;
using UnityEngine;
using Local;
public class ReizoukoRootComponent : MonoBehaviour
{
	/// <summary>
	/// When true, tapping a cell never enables ButtonToridasu, so the popup can only be browsed and
	/// closed.
	/// </summary>
	public bool IsReadOnly = false;
	/// <summary>
	/// Holds ReizoukoListCellComponent instances in creation order: filled special-item cells, then
	/// filled item cells, then blank padding cells. ReloadItems rebuilds it, and topOne and
	/// bottomOne point at its two ends.
	/// </summary>
	private ArrayList list;

	/// <summary>
	/// FadeIn counts frame up to Frames and FadeOut counts it down below zero; the end of a
	/// fade-out sets this back to FadeIn.
	/// </summary>
	public PopupDirection Direction;
	public Vector3 InitialScale;
	public Vector3 TerminalScale;
	/// <summary>
	/// Per-tick scale step, (TerminalScale - InitialScale) / Frames, computed once in Awake.
	/// </summary>
	private Vector3 scaleDiff;
	public Vector3 InitialPoint;
	public Vector3 TerminalPoint;
	/// <summary>
	/// Per-tick position step; e.g. InitialPoint y 0, TerminalPoint y 80 and Frames 8 give a y step
	/// of 10, so frame 4 sits at y 40.
	/// </summary>
	private Vector3 diff;
	/// <summary>
	/// Number of ticks a fade takes; when it is 0, UpdateFrame returns at once.
	/// </summary>
	public int Frames;
	private int frame;
	/// <summary>
	/// In this class it is set false only when fade-out ends; while false, Update keeps every child
	/// renderer hidden.
	/// </summary>
	public bool IsAnimationActive = false;
	private bool isFirstFrame;
	/// <summary>
	/// The callbacks default to empty lambdas, so they can be invoked without null checks.
	/// </summary>
	public ReizoukoEventListener ReizoukoClosed = (sender) => { };
	public System.Action FadeInFinished = () => { };
	public System.Action FadeOutBegin = () => { };
	/// <summary>
	/// When true, drawParams shows the empty-parameter plane and text instead of the stat meshes;
	/// listCellClicked clears it.
	/// </summary>
	private bool isParameterEmpty;
	public bool IsParameterEmpty
	{
		set { isParameterEmpty = value; }
	}

	public bool IsDestroyed = false;

	/// <summary>
	/// Parent of all cells, found by name in Awake; dragging and inertia translate it, while edge
	/// clamping translates the cells themselves.
	/// </summary>
	private GameObject cellRoot;
	void Update()
	{
		if(IsDestroyed)
			return;

		// The first tick keeps renderers hidden while ReloadItems creates the cells, then returns,
		// so animation starts on the next tick.
		if(isFirstFrame)
		{
			Local.MonoBehaviourHelper.SetRenderVisibleRecursively(this, false);
			FirstFrame();
			isFirstFrame = false;
			return;
		}

		// Visibility is reapplied recursively every tick, which also covers cells created or
		// restored since the last tick.
		if(IsAnimationActive)
		{
			Local.MonoBehaviourHelper.SetRenderVisibleRecursively(this, true);
			UpdateFrame();
			drawParams();
		}
		else
		{
			Local.MonoBehaviourHelper.SetRenderVisibleRecursively(this, false);
			return;
		}
	}

	/// <summary>
	/// Chooses which child renderers show: the stats of the selected item, or the empty-parameter
	/// plane and text.
	/// </summary>
	void drawParams()
	{
		if(IsDestroyed)
			return;
		
		if(isParameterEmpty)
		{
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamHome", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSlim", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSpicy", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamStamina", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSweet", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamRich", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "TargetFoodName", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamManzoku", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "TargetFoodIcon", false);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamsPlane", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamText", true);
		}
		else
		{
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamHome", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSlim", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSpicy", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamStamina", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamSweet", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamRich", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "TargetFoodName", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "ParamManzoku", true);
			Local.MonoBehaviourHelper.SetRenderVisible(this, "TargetFoodIcon", true);

			// For special items the empty plane and text stay visible, because listCellClicked
			// writes the item's text into EmptyParamText.
			if(selectedGameFood.IsFood)
			{
				Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamsPlane", false);
				Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamText", false);
			}
			else if(selectedGameFood.IsSpecialItem)
			{
				Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamsPlane", true);
				Local.MonoBehaviourHelper.SetRenderVisible(this, "EmptyParamText", true);
			}
		}
	}

	/// <summary>
	/// Steps frame by one per tick and places, scales and fades the popup linearly from it; e.g.
	/// Frames 8 and frame 2 give InitialPoint + 2 * diff and alpha 0.25.
	/// </summary>
	void UpdateFrame()
	{
		if(Frames == 0)
			return;

		switch(Direction)
		{
			case PopupDirection.FadeIn:
			// Once fade-in reaches Frames, the pose is snapped to the terminal values. Every later
			// tick runs list input, mouse processing and the back-key check, then returns before
			// the interpolation below.
			if(frame >= Frames)
			{
				// fadeInFinishedFlag lets FadeInFinished fire once; in this class it is reset only
				// in Awake.
				if(!fadeInFinishedFlag)
				{
					this.SetAlphaValue(1);
					this.transform.localScale = TerminalScale;
					this.transform.localPosition = TerminalPoint;
					fadeInFinishedFlag = true;
					this.FadeInFinished();
				}

				adjustCells();

				Local.SceneHelper.MouseProcess(this, "ClickedOnReizouko");

				if(LocalSceneBase.CheckBackKeyDownOnce())
				{
					procModoru();
				}

				return;
			}
			else
			{
				frame++;
			}
			break;

			case PopupDirection.FadeOut:
			// FadeOutBegin fires on the first fade-out tick, while frame still equals Frames from
			// the finished fade-in.
			if(frame == Frames)
				this.FadeOutBegin();
			
			// Counting down from Frames, frame reaches -1 after Frames + 1 ticks. The next tick
			// restores the initial pose at alpha 0, arms FadeIn for the next opening, raises
			// ReizoukoClosed and stops the animation.
			if(frame < 0)
			{
				this.SetAlphaValue(0);
				this.transform.localScale = InitialScale;
				this.transform.localPosition = InitialPoint;

				Direction = PopupDirection.FadeIn;
				this.ReizoukoClosed(this);
				IsAnimationActive = false;
				return;
			}
			else
			{
				frame--;
			}
			break;
		}

		// Both directions share this interpolation, so the fade-out retraces the fade-in path
		// backwards.
		this.transform.localPosition = this.InitialPoint + this.diff * frame;
		this.transform.localScale = this.InitialScale + this.scaleDiff * frame;
		this.SetAlphaValue((float)frame / this.Frames);
	}

	/// <summary>
	/// Shifts every cell by y world units instead of moving cellRoot; adjustCells uses it to push
	/// the list back within its bounds.
	/// </summary>
	void moveList(float y)
	{
		foreach (ReizoukoListCellComponent rlcc in list)
		{
			rlcc.transform.Translate(0, y, 0);
		}
	}

	void adjustCells()
	{
		Camera camera = GameObject.FindGameObjectWithTag("MainCamera").camera;

		// A press tick can also satisfy GetMouseButton, so MOUSE_DOWN and MOUSE_MOVED can run in
		// the same tick. Each branch first stores the mouse position and camera ray in
		// SceneHelper, because cellListMouseEvents reads the ray from there.
		if(Input.GetMouseButtonDown(0))
		{
			Local.SceneHelper.MousePosition = Input.mousePosition;
			Local.SceneHelper.MousePositionRay = camera.ScreenPointToRay(Input.mousePosition);
			cellListMouseEvents(null, SceneHelper.MOUSE_DOWN);
		}
		if(Input.GetMouseButtonUp(0))
		{
			Local.SceneHelper.MousePosition = Input.mousePosition;
			Local.SceneHelper.MousePositionRay = camera.ScreenPointToRay(Input.mousePosition);
			cellListMouseEvents(null, SceneHelper.MOUSE_UP);
		}
		if(Input.GetMouseButton(0))
		{
			Local.SceneHelper.MousePosition = Input.mousePosition;
			Local.SceneHelper.MousePositionRay = camera.ScreenPointToRay(Input.mousePosition);
			cellListMouseEvents(null, SceneHelper.MOUSE_MOVED);
		}

		// After release the list keeps moving by a speed that shrinks by 0.875 per tick, e.g. 8,
		// then 7, then 6.125. The speed goes into dc, and cellRoot moves by dc.Latest.
		if(!isTouching)
		{
			speed = speed * 0.875f;
			dc.Save(speed);
			cellRoot.transform.Translate(0, dc.Latest, 0);
		}
		
		// If the first cell has dropped below world y 166, the whole list is raised to put it at
		// 166. Otherwise, if the last cell is above -6, the list is lowered to put it at -6. The
		// first check wins when both hold.
		if(topOne.transform.position.y < 166f)
		{
			moveList(166f - topOne.transform.position.y);
		}
		else if(bottomOne.transform.position.y > -6f)
		{
			moveList(-6f - bottomOne.transform.position.y);
		}

		cutOutfieldCells();
	}
	
	/// <summary>
	/// Destroys all existing cells and rebuilds them from the saved amounts, placing each row 43 *
	/// InitialScale.y below the last. It needs ad, cellPrefab, cellRoot and list from Awake.
	/// </summary>
	public void ReloadItems()
	{
		foreach(ReizoukoListCellComponent rlcc in list)
		{
			Local.MonoBehaviourHelper.DestroySafety(rlcc.gameObject);
		}
		
		list.Clear();
		
		UserData ud = GameDataInstance.TryLoad().CurrentData;
		GameUserReizoukoData reizoukoData = ud.GetReizoukoData();
		GameUserSpecialItemData specialItemData = ud.GetSpecialItemData();
		
		// Cells start 166 * InitialScale.y above the popup and 50 further along z; with the 0.125
		// scale set in Awake, that is 20.75 up, and each row sits 5.375 lower.
		Vector3 cellPosition = this.transform.localPosition;
		cellPosition.y += 166f * this.InitialScale.y;
		cellPosition.z += 50.0f;
		// Filled cells alternate these two colours by cellCount, so adjacent filled rows differ;
		// blank cells take no colour here.
		Color[] cellColors = new Color[] { new Color(0.6328125f, 0.7265625f, 0.8828125f, 1.0f), new Color(0.8203125f, 0.8984375f, 0.9765625f, 1.0f) };
		int cellCount = 0;
		// rowsLeft drops by one per created cell. The sixth filled cell and every later one make
		// it negative and are hidden at once. With fewer than five filled cells, the while loop
		// pads with blank cells up to five, e.g. two items give three blank rows.
		int rowsLeft = 5;
		
		// Special items start at index 20. Entry i maps to food id i + 51 and ItemIndex 50 + i, so
		// ItemIndex + 1 in listCellClicked resolves to the same id. Amounts of zero or less are
		// skipped.
		for(int i = 20; i < specialItemData.SpecialItemAmount.Length; i++)
		{
			if(specialItemData.SpecialItemAmount[i] <= 0)
				continue;
			rowsLeft--;
			GameObject go = Instantiate(cellPrefab, cellPosition, Quaternion.identity) as GameObject;
			go.transform.parent = this.cellRoot.transform;
			go.transform.localScale = Vector3.one;
			cellPosition.y -= 43.0f * this.InitialScale.y;
			ReizoukoListCellComponent rlcc = go.GetComponent<ReizoukoListCellComponent>();
			
			rlcc.EmptyFlag = false;
			rlcc.IsBlankCell = false;
			rlcc.ItemIndex = 50 + i;
			rlcc.TabemonoName = ad.GetGameFood(i + 51).Name;
			rlcc.TabemonoAmount = specialItemData.SpecialItemAmount[i];
			rlcc.TabemonoIndex = i + 51;
			rlcc.CellColor = cellColors[cellCount % cellColors.Length];
			cellCount++;
			list.Add(rlcc);
			
			if(rowsLeft < 0)
			{
				rlcc.EmptyFlag = true;
				rlcc.HideContents();
				go.SetActiveRecursively(false);
			}
		}
		
		// Regular items cover indices 0 to 69 and map entry i to food id i + 1 and ItemIndex i.
		for(int i = 0; i < 70; i++)
		{
			if(reizoukoData.ItemAmount[i] <= 0)
				continue;
			rowsLeft--;
			GameObject go = Instantiate(cellPrefab, cellPosition, Quaternion.identity) as GameObject;
			go.transform.parent = this.cellRoot.transform;
			go.transform.localScale = Vector3.one;
			cellPosition.y -= 43.0f * this.InitialScale.y;
			ReizoukoListCellComponent rlcc = go.GetComponent<ReizoukoListCellComponent>();
			
			rlcc.EmptyFlag = false;
			rlcc.IsBlankCell = false;
			rlcc.ItemIndex = i;
			rlcc.TabemonoName = ad.GetGameFood(i + 1).Name;
			rlcc.TabemonoAmount = reizoukoData.ItemAmount[i];
			rlcc.TabemonoIndex = i + 1;
			rlcc.CellColor = cellColors[cellCount % cellColors.Length];
			cellCount++;
			list.Add(rlcc);

			if(rowsLeft < 0)
			{
				rlcc.EmptyFlag = true;
				rlcc.HideContents();
				go.SetActiveRecursively(false);
			}
		}
		
		// Blank padding cells get cleared contents and IsBlankCell, so listCellClicked ignores
		// taps on them.
		while(rowsLeft > 0)
		{
			rowsLeft--;
			
			GameObject go = Instantiate(cellPrefab, cellPosition, Quaternion.identity) as GameObject;
			go.transform.parent = this.cellRoot.transform;
			go.transform.localScale = Vector3.one;
			cellPosition.y -= 43.0f * this.InitialScale.y;
			ReizoukoListCellComponent rlcc = go.GetComponent<ReizoukoListCellComponent>();
			rlcc.ClearContents();
			rlcc.EmptyFlag = true;
			rlcc.IsBlankCell = true;
			list.Add(rlcc);
		}

		// The list is never empty here: either filled cells exist or the padding adds up to five
		// blank ones.
		topOne = (list[0] as ReizoukoListCellComponent).gameObject;
		bottomOne = (list[list.Count-1] as ReizoukoListCellComponent).gameObject;
	}

	/// <summary>
	/// Turns press, drag and release into list movement and taps, using the y of the stored ray
	/// origin; sender is not read.
	/// </summary>
	void cellListMouseEvents(ReizoukoListCellListener sender, int evt)
	{
		switch(evt)
		{
			// A press records the start y, zeroes speed and resets dc, so inertia from an earlier
			// fling stops at once.
			case SceneHelper.MOUSE_DOWN:
			touchStartY = SceneHelper.MousePositionRay.origin.y;
			current = touchStartY;
			prev = touchStartY;
			isTouching = true;
			speed = 0;
			dc.Reset();
			break;
			
			// Each drag tick moves cellRoot by dc.Latest after saving the delta since the last
			// tick, and keeps dc.MaxAbsValue as the speed for inertia after release.
			case SceneHelper.MOUSE_MOVED:
			prev = current;
			current = SceneHelper.MousePositionRay.origin.y;
			dc.Save(current - prev);
			cellRoot.transform.Translate(0, dc.Latest, 0);
			speed = dc.MaxAbsValue;
			break;
			
			case SceneHelper.MOUSE_UP:
			prev = current;
			touchEndY = SceneHelper.MousePositionRay.origin.y;
			current = touchEndY;
			dc.Save(current - prev);
			speed = dc.MaxAbsValue;
			
			// A release counts as a tap only when the ray origin moved less than 5 units in y
			// between press and release. Then every hit whose object name contains
			// ReizoukoListCell is passed to listCellClicked.
			if(Mathf.Abs(touchStartY - touchEndY) < 5.0f)
			{
				RaycastHit[] hits = Physics.RaycastAll(SceneHelper.MousePositionRay);
				foreach(RaycastHit hit in hits)
				{
					if(hit.transform.gameObject.name.Contains("ReizoukoListCell"))
					{
						listCellClicked(hit.transform.GetComponent<ReizoukoListCellListener>());
					}
				}
			}
			
			isTouching = false;
			break;
		}
		
		// Culling also runs after each event, so cells that a drag moved across the bounds switch
		// state in the same tick.
		cutOutfieldCells();
	}
	
	/// <summary>
	/// Hides cells whose world y lies outside -70 to 220 and restores those back inside, with
	/// EmptyFlag preventing repeated work. A cell exactly at a bound keeps its state. Nothing
	/// happens while fading out.
	/// </summary>
	void cutOutfieldCells()
	{
		if(Direction == PopupDirection.FadeOut)
			return;

		foreach(ReizoukoListCellComponent cell in list)
		{
			if(cell.transform.position.y > 220f || cell.transform.position.y < -70f)
			{
				if(!cell.EmptyFlag)
				{
					cell.EmptyFlag = true;
					cell.HideContents();
					cell.gameObject.SetActiveRecursively(false);
					continue;
				}
			}
			
			if(cell.transform.position.y < 220f
				&& cell.transform.position.y > -70f)
			{
				if(cell.EmptyFlag)
				{
					cell.EmptyFlag = false;
					cell.RestoreContents();
					cell.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Ignores taps outside world y -50 to 200 and taps on blank cells. Otherwise it fills the stat
	/// meshes or the description, the star count and the icon from the tapped food. The listener
	/// sits on a child, so the cell component is read from its parent.
	/// </summary>
	void listCellClicked(ReizoukoListCellListener sender)
	{
		if((sender.transform.position.y < -50f) || (sender.transform.position.y > 200f))
			return;
		if(sender.transform.parent.GetComponent<ReizoukoListCellComponent>().IsBlankCell)
			return;
		AppAudioMasterComponent.ButtonClick();
		isParameterEmpty = false;
		// E.g. special-item entry 20 has ItemIndex 70, so food is 71; SelectedFoodIndex is stored
		// as food - 1, which is the ItemIndex again.
		int food = sender.transform.parent.GetComponent<ReizoukoListCellComponent>().ItemIndex + 1;
		selectedGameFood = ad.GetGameFood(food);
		
		if(selectedGameFood.IsFood)
		{
			tmParamHome.text = selectedGameFood.Home.ToString();
			tmParamSlim.text = selectedGameFood.Slim.ToString();
			tmParamSpicy.text = selectedGameFood.Spicy.ToString();
			tmParamStamina.text = selectedGameFood.Stamina.ToString();
			tmParamSweet.text = selectedGameFood.Sweet.ToString();
			tmParamRich.text = selectedGameFood.Rich.ToString();
			tmFoodName.text = selectedGameFood.Name;
		}
		else if(selectedGameFood.IsSpecialItem)
		{
			tmFoodName.text = selectedGameFood.Name;
			
			Local.TextMeshHelper.SetAdjustText(
				Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "EmptyParamText"),
				Local.StringHelper.ReplaceSpecialChar(selectedGameFood.Text), 160f);
		}
		
		Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIStarAlphaPlane>(this, "ParamManzoku").StarAmount = selectedGameFood.Manzoku;
		
		
		// Icons come from one atlas of 64x40 tiles, eight per row; e.g. Index 11 is tile 10, which
		// is row 1, column 2, giving top 40 and left 128.
		foodIcon.CurrentTexture = iconTex;
		foodIcon.SourceImageWidth = 64;
		foodIcon.SourceImageHeight = 40;
		foodIcon.SourceImageTop = ((selectedGameFood.Index - 1) / 8) * 40;
		foodIcon.SourceImageLeft = ((selectedGameFood.Index - 1) % 8) * 64;
		
		if(!IsReadOnly)
		{
			Local.MonoBehaviourHelper.FindChildComponentRecursively<ReizoukoButton>(this, "ButtonToridasu").SetEnable(true);
		}
		
		this.SelectedFoodIndex = food - 1;
	}
	
	/// <summary>
	/// Ray-origin y at press and release, compared to tell a tap from a drag.
	/// </summary>
	float touchStartY;
	float touchEndY;
	
	/// <summary>
	/// Drag y on the previous and current tick; each move shifts the list by their difference.
	/// </summary>
	float current;
	float prev;
	
	GameObject topOne;
	GameObject bottomOne;
	
	/// <summary>
	/// True between press and release; inertia in adjustCells applies only while it is false.
	/// </summary>
	bool isTouching;
	float speed;

	/// <summary>
	/// Set by listCellClicked to the tapped cell's ItemIndex.
	/// </summary>
	public int SelectedFoodIndex;
	GameFood selectedGameFood;

	ApplicationData ad;

	UnityEngine.Object cellPrefab;
	void FirstFrame()
	{
		ReloadItems();
	}
	
	/// <summary>
	/// Created with (6, 3) in Awake; it receives every drag delta and inertia step, and cellRoot
	/// moves by its Latest value.
	/// </summary>
	Local.DelayCounter dc;
	TextMesh tmParamHome;
	TextMesh tmParamSlim;
	TextMesh tmParamSpicy;
	TextMesh tmParamStamina;
	TextMesh tmParamSweet;
	TextMesh tmParamRich;
	TextMesh tmFoodName;
	Texture2D iconTex;
	SimpleAlphaTextureAPlane foodIcon;
	bool fadeInFinishedFlag = false;
	/// <summary>
	/// Caches child components and loads resources before the first Update, so ReloadItems can rely
	/// on ad, cellPrefab, cellRoot and list.
	/// </summary>
	void Awake()
	{
		string bgPath;
		// The background texture is chosen by system language, and the same path is applied to
		// four child planes.
		if(Application.systemLanguage == SystemLanguage.Japanese)
			bgPath = "Drawable/Dialogs/refrigerator";
		else
			bgPath = "Drawable/Dialogs/refrigerator_us";

		iconTex = LocalResourceManager.Load("Drawable/FoodThumbnails/food_thumbnails") as Texture2D;

		this.cellRoot = GameObject.Find("ReizoukoCellRoot");
		dc = new DelayCounter(6, 3);
		fadeInFinishedFlag = false;
		tmParamHome = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamHome");
		tmParamSlim = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSlim");
		tmParamSpicy = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSpicy");
		tmParamStamina = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamStamina");
		tmParamSweet = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSweet");
		tmParamRich = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamRich");
		tmFoodName = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "TargetFoodName");
		foodIcon = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "TargetFoodIcon");
		
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ReizoukoBG").SetTexture2DFromResources(bgPath);
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "EmptyParamsPlane").SetTexture2DFromResources(bgPath);
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonToridasu").SetTexture2DFromResources(bgPath);
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonTojiru").SetTexture2DFromResources(bgPath);
		
		isTouching = false;
		// This overwrites any inspector value of InitialScale before the step sizes are derived
		// from it.
		this.InitialScale = new Vector3(0.125f, 0.125f, 1.0f);
		this.isFirstFrame = true;
		isParameterEmpty = true;
		this.IsDestroyed = false;
		list = new ArrayList();
		ad = GameDataInstance.TryLoad().CurrentApplicationData;
		cellPrefab = LocalResourceManager.Load("Prefabs/ReizoukoTabemonoCell");
		
		// The steps are computed only once, so later changes to Frames, the points or the scales
		// leave diff and scaleDiff stale.
		this.diff = (this.TerminalPoint - this.InitialPoint) / this.Frames;
		this.scaleDiff = (this.TerminalScale - this.InitialScale) / this.Frames;
		this.frame = 0;
		
		Local.MonoBehaviourHelper.FindChildComponentRecursively<ReizoukoButton>(this, "ButtonTojiru").ButtonClicked =
			(sender) =>
		{
			procModoru();
		};
		// The take-out button records Toridasu and then, after a 4/60 delay passed to Wait,
		// switches to FadeOut, just as procModoru does for closing.
		Local.MonoBehaviourHelper.FindChildComponentRecursively<ReizoukoButton>(this, "ButtonToridasu").ButtonClicked =
			(sender) =>
		{
			AppAudioMasterComponent.ButtonClick();
			DialogResult = ReizoukoResult.Toridasu;
			
			Local.MonoBehaviourHelper.Wait(this, 4f / 60f, () =>
			                  {
				this.Direction = PopupDirection.FadeOut;
			});
		};
	}
	
	/// <summary>
	/// Closes with the Tojiru result; both the close button and the back key reach it.
	/// </summary>
	void procModoru()
	{
		AppAudioMasterComponent.ButtonClick();
		DialogResult = ReizoukoResult.Tojiru;
		
		Local.MonoBehaviourHelper.Wait(this, 4f / 60f, () =>
		                  {
			this.Direction = PopupDirection.FadeOut;
		});
	}

	/// <summary>
	/// None is the default of DialogResult until a button sets one.
	/// </summary>
	public enum ReizoukoResult
	{
		None,
		Tojiru,
		Toridasu,
	}
	
	public ReizoukoResult DialogResult;
	
	void Start ()
	{
		
	}

	/// <summary>
	/// Enables closing and disables take-out until a cell is tapped again; listCellClicked
	/// re-enables take-out unless IsReadOnly.
	/// </summary>
	public void ResetButtons()
	{
		Local.MonoBehaviourHelper.FindChildComponentRecursively<ReizoukoButton>(this, "ButtonTojiru").SetEnable(true);
		Local.MonoBehaviourHelper.FindChildComponentRecursively<ReizoukoButton>(this, "ButtonToridasu").SetEnable(false);
	}

	/// <summary>
	/// Applies one alpha to every cell without EmptyFlag and to a fixed set of children, looking
	/// each child up by name on every call.
	/// </summary>
	void SetAlphaValue(float alpha)
	{
		foreach(ReizoukoListCellComponent cell in list)
		{
			if(cell.EmptyFlag)
				continue;
			
			cell.AllAlphaValue = alpha;
		}

		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ReizoukoBG").AlphaValue = alpha;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaPlane>(this, "ListBG").Alpha = alpha;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "EmptyParamsPlane").AlphaValue = alpha;
		
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamHome"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSlim"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSpicy"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamStamina"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamSweet"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ParamRich"), alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "TargetFoodName"), alpha);
		Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIStarAlphaPlane>(this, "ParamManzoku").AlphaValue = alpha;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "TargetFoodIcon").AlphaValue = alpha;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonTojiru").AlphaValue = alpha;		
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonToridasu").AlphaValue = alpha;		
	}
	
	/// <summary>
	/// UpdateFrame's switch does not handle None, so frame stays unchanged and the same pose is
	/// reapplied each tick.
	/// </summary>
	public enum PopupDirection
	{
		FadeIn, FadeOut, None,
	}
	
	public delegate void ReizoukoEventListener(ReizoukoRootComponent sender);
}
