/*
 * Runs the sell list dialog as a state machine stepped by onUpdate. StartDialog starts a fade-in
 * that scales the dialog and moves it toward TermPosition. Dialog handles row input and the back
 * key, and the return path fades out and fires DialogClosed. Tapping a row slides in an amount
 * dialog. A sale there goes through UserData and rebuilds the rows, and when that dialog finishes,
 * both dialogs slide back. While a row is held, all rows drag together and snap back at the edges.
 */
using UnityEngine;
using System.Collections;
using Local;

public partial class SellSelectMainComponent : LocalSceneBase
{
	public System.Action DialogClosed = delegate {};
	private LocalState state;
	private Object pfCell;
	private Object pfAmount;
	private UserData ud;
	private ApplicationData ad;
	/// <summary>
	/// Holds the row GameObjects that are moved and shown or hidden; cellList holds their
	/// SellSelectCellComponent parts, and the AlphaValue loop casts each element to that type.
	/// </summary>
	private ArrayList list;
	private ArrayList cellList;
	private TekuBGAlphaComponent teku;
	private SimpleAlphaTextureAPlane thisPlane;
	private SimpleAlphaTextureAPlane button;
	private SimpleAlphaPlane bg;
	private TextMesh message;
	public Vector3 InitialPosition;
	public Vector3 TermPosition;
	/// <summary>
	/// Frames per fade; with 0 the fade-in ends on its first FadeIn frame.
	/// </summary>
	public int steps = 0;
	private Vector3 diff;
	private int current;
	private GameObject goTopOne;
	private GameObject goBottomOne;
	private float beginingPos;
	private float endingPos;
	private float currentPos = 0.0f;
	private float prevPos = 0.0f;
	private bool isTouching = false;
	
	private enum LocalState
	{
		None,
		BeginFadeIn,
		FadeIn,
		EndFadeIn,
		Dialog,
		BeginFadeOut,
		FadeOut,
		EndFadeOut,
		End,
	}
	
	public float AlphaValue
	{
		set {
			this.thisPlane.AlphaValue = value;
			this.button.AlphaValue = value;
			this.bg.Alpha = value;
			this.teku.AlphaValue = value;
			TextMeshHelper.SetRenderColorAlpha(this.message, value);
			foreach (SellSelectCellComponent item in this.cellList) {
				item.AlphaValue = value;
			}
		}
	}

	public void SetOuterCellVisible (bool b)
	{
		foreach (GameObject go in this.list) {
			float y = go.transform.position.y;
			// When hiding, rows beyond y ±200 are turned off and all others are turned on; passing
			// true turns every row on.
			if (!b) {
				if (y < -200.0f || y > 200.0f) {
					go.SetActiveRecursively(false);
					continue;
				}
			}
			go.SetActiveRecursively (true);
		}
	}

	private void onCellClicked (int id)
	{
		// Leaving Dialog makes the list ignore input until the amount dialog's slide-back ends.
		this.state = LocalState.None;
		GameObject go = Instantiate (this.pfAmount) as GameObject;
		SellSelectAmountComponent amountDialog = go.GetComponent<SellSelectAmountComponent>();
		amountDialog.SetTargetItemInfo (id, this.ad, this.ud);
		// Both dialogs slide at once here, and slide back together in DialogFinished.
		this.GetComponent<Slider>().StartSliding();
		go.GetComponent<Slider>().StartSliding();
		amountDialog.OnUcchauClicked = delegate {
			// Runs from the amount dialog's onUcchau before its one-second wait, so the rows are
			// rebuilt while its message shows.
			this.ud.SellSpecialItem(id, amountDialog.sellAmount, this.ad);
			this.createListItems(true);
		};
		amountDialog.DialogFinished = delegate {
			go.GetComponent<Slider>().OnSlidingFinished = delegate {
				go.DestroySafety();
				Resources.UnloadUnusedAssets();
				this.state = LocalState.Dialog;
			};
			// The message depends on whether any special item is left after a sale.
			if (this.ud.IsSpecialItemEmpty()) {
				this.message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.shopInit02"));
			} else {
				this.message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.shopInit01"));
			}
			this.GetComponent<Slider>().ReverseSliding();
			go.GetComponent<Slider>().ReverseSliding();
		};
	}
	
	public void StartDialog ()
	{
		this.state = LocalState.BeginFadeIn;
	}

	protected override void onUpdate ()
	{
		base.onUpdate ();
		switch (this.state) {
		case LocalState.BeginFadeIn:
			this.AlphaValue = 0.0f;
			this.current = 0;
			this.SetOuterCellVisible(false);
			this.state = LocalState.FadeIn;
			break;
		case LocalState.FadeIn:
			// With steps 10, current 4 gives scale and alpha 0.4 at InitialPosition + 4*diff. When
			// current reaches 10, the dialog snaps to TermPosition at full size.
			if (this.current >= this.steps) {
				this.transform.localScale = Vector3.one;
				this.transform.position = this.TermPosition;
				this.state = LocalState.Dialog;
				this.SetOuterCellVisible(true);
				this.AlphaValue = 1.0f;
			} else {
				float f = (float)this.current / (float)this.steps;
				this.transform.localScale = Vector3.one * f;
				this.transform.position = this.InitialPosition + this.diff * (float)this.current;
				this.AlphaValue = f;
				++this.current;
			}
			break;
		case LocalState.Dialog:	
    	
			Local.SceneHelper.MouseProcess(this, "SellSelectClicked");
			if (LocalSceneBase.CheckBackKeyDownOnce()) {
				this.procModoru();
			}
			break;
		case LocalState.BeginFadeOut:
			this.SetOuterCellVisible(false);
			this.AlphaValue = 1.0f;
			// Fade-out counts from steps down to 0 inclusive, one frame more than fade-in, and
			// ends at zero scale at InitialPosition.
			this.current = this.steps;
			this.state = LocalState.FadeOut;
			break;
		case LocalState.FadeOut:
			if (this.current < 0) {
				this.AlphaValue = 0.0f;
				this.transform.localScale = Vector3.zero;
				this.transform.position = this.InitialPosition;
				this.state = LocalState.End;
			} else {
				float f = (float)this.current / (float)this.steps;
				this.transform.localScale = Vector3.one * f;
				this.transform.position = this.InitialPosition + this.diff * (float)this.current;
				this.AlphaValue = f;
				--this.current;
			}
			break;
		case LocalState.End:
			// End goes straight to None, so DialogClosed fires once per close.
			this.DialogClosed();
			this.state = LocalState.None;
			break;
		}
		// While a row is held, in any state, all rows shift by the overshoot. This keeps the top
		// row at or above 170 and the bottom row at or below -20.
		if (this.isTouching) {
			if (this.goTopOne == null || this.goBottomOne == null) {
				return;
			}
			if (goTopOne.transform.position.y < 170f) {
				moveList(170f - this.goTopOne.transform.position.y);
			} else if (goBottomOne.transform.position.y > -20f) {
				moveList(-20f - this.goBottomOne.transform.position.y);
			}
		}
	}
	
	void moveList (float y)
	{
		foreach (GameObject go in this.list) {
			go.transform.Translate (0, y, 0);
		}
	}

	void onCellMouseEvent(int id, int mouseEvent)
	{
		switch(mouseEvent) {
		case SceneHelper.MOUSE_DOWN:
			this.beginingPos = SceneHelper.MousePositionRay.origin.y;
			this.currentPos = this.beginingPos;
			this.prevPos = this.beginingPos;
			this.isTouching = true;
			break;
		case SceneHelper.MOUSE_UP:
			this.endingPos = SceneHelper.MousePositionRay.origin.y;
			// Only the press and release points are compared, so a drag that ends within 5 units
			// of where it began still counts as a tap.
			if (Mathf.Abs(this.beginingPos - endingPos) < 5.0f) {
				AppAudioMasterComponent.ButtonClick();
				onCellClicked(id);
			}
			this.isTouching = false;
			break;
		case SceneHelper.MOUSE_MOVED:
			this.prevPos = this.currentPos;
			this.currentPos = SceneHelper.MousePositionRay.origin.y;
			// Each move shifts every row by the change since the last event, so the rows follow
			// the finger with no coasting.
			foreach (GameObject go in this.list) {
				go.transform.Translate(0, this.currentPos - this.prevPos, 0);
			}
			break;
		}
	}

	protected override void onStart ()
	{
		base.onStart ();
		Texture2D tex;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			tex = LocalResourceManager.Load("Drawable/Dialogs/foodsselect") as Texture2D;
		} else {
			tex = LocalResourceManager.Load("Drawable/Dialogs/foodsselect_us") as Texture2D;
		}
		this.GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;
		this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("SellSelectShuuryouButton").CurrentTexture = tex;
		this.teku.SetInitialTeku (this.ud.GetTeku());
		if (this.ud.IsSpecialItemEmpty ()) {
			message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.shopInit02"));
		} else {
			this.message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.shopInit00"));
		}
	}
	
	private void procModoru ()
	{
		// Leaving Dialog stops input. The first Wait callback restores the button frame after 0.1,
		// and the second starts the fade-out after 1.0.
		this.state = LocalState.None;
		AppAudioMasterComponent.ButtonClick();
		this.button.SourceImageTop += 56;
		this.message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.shopMain00"));
		this.Wait(0.1f, delegate {
			this.button.SourceImageTop -= 56;
		});
		this.Wait(1.0f, delegate {
			state = LocalState.BeginFadeOut;
		});
	}
	
	private void onShuuryouButtonClicked (params object[] arg)
	{
		// Button handler that takes the same path as the back key.
		procModoru();
	}
}
