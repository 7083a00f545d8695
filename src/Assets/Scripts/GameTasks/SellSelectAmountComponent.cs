/*
 * Runs the dialog for choosing how many of one special item to sell. SetTargetItemInfo must be
 * called first: it stores the data that Update reads every frame, fills the item details and puts
 * the slider at amount 1. In UserInput, dragging maps the cursor's x from -110 to 110 onto amounts
 * 1 to itemMax and shows the total teku. The Ucchau button calls OnUcchauClicked and finishes
 * after a delay, while the Uranai button or the back key finishes at once. Either button leaves
 * UserInput, which stops the slider.
 */
using UnityEngine;
using Local;

public class SellSelectAmountComponent : MonoBehaviour
{
	public System.Action OnUranaiClicked = delegate {};
	public System.Action OnUcchauClicked = delegate {};
	public System.Action DialogFinished = delegate {};
	private LocalState state;
	private SimpleTextureAPlane itemIcon;
	private TextMesh itemName;
	private TextMesh itemType;
	private TextMesh itemDesc;
	private SimpleAlphaTextureAPlane cursor;
	private SimpleAlphaPlane left;
	private SimpleAlphaPlane right;
	private TextMesh amount;
	private TextMesh totalTeku;
	private TextMesh message;
	private SimpleAlphaTextureAPlane buttonUranai;
	private SimpleAlphaTextureAPlane buttonUcchau;
	private TekuBGComponent tekuBG;
	private bool isMovingCursor = false;
	public float cursorPoint = 0.0f;
	private int itemTanka;
	/// <summary>
	/// SellSelectMainComponent's OnUcchauClicked handler reads this to sell that many.
	/// </summary>
	public int sellAmount;
	private int itemMax;
	private int itemId;
	private ApplicationData ad;
	private UserData ud;
	private enum LocalState
	{
		None,
		UserInput,
	}
	
	private void procModoru ()
	{
		// The back key takes the same path as the Uranai button.
		this.onUranai(null);
	}

	void Awake ()
	{
		this.itemIcon = this.FindChildComponentRecursively<SimpleTextureAPlane>("SellAmountItemIcon");
		this.itemName = this.FindChildComponentRecursively<TextMesh>("SellAmountItemName");
		this.itemType = this.FindChildComponentRecursively<TextMesh>("SellAmountItemType");
		this.itemDesc = this.FindChildComponentRecursively<TextMesh>("SellAmountItemDesc");
		this.cursor = this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("Cursor");
		this.left = this.FindChildComponentRecursively<SimpleAlphaPlane>("SellAmountBarLeft");
		this.right = this.FindChildComponentRecursively<SimpleAlphaPlane>("SellAmountBarRight");
		this.amount = this.FindChildComponentRecursively<TextMesh>("SellAmount");
		this.totalTeku = this.FindChildComponentRecursively<TextMesh>("SellAmountTotalTeku");
		this.message = this.FindChildComponentRecursively<TextMesh>("SellAmountMessage");
		this.buttonUranai = this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("SellAmountButtonUranai");
		this.buttonUcchau = this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("SellAmountButtonUcchau");
		this.tekuBG = this.FindChildComponentRecursively<TekuBGComponent>("TekuBG");
		this.state = LocalState.UserInput;
	}

	// Use this for initialization
	void Start ()
	{
		Texture2D tex;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			tex = LocalResourceManager.Load("Drawable/Dialogs/sellspecial") as Texture2D;
		} else {
			tex = LocalResourceManager.Load("Drawable/Dialogs/sellspecial_us") as Texture2D;
		}
		this.GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "Cursor").CurrentTexture = tex;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "SellAmountButtonUcchau").CurrentTexture = tex;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "SellAmountButtonUranai").CurrentTexture = tex;
	}
	

	private void onUcchau (params object[] args)
	{
		AppAudioMasterComponent.SeisanClick();
		this.state = LocalState.None;
		// Moves the source image 56 down to show the pressed frame; it is not moved back here.
		this.buttonUcchau.SourceImageTop += 56;
		// The callback runs before the message is set and before the one-second wait that ends in
		// DialogFinished.
		this.OnUcchauClicked();
		// Only ids 14-19 and 20-27 get a message; any other id keeps the current text.
		if (14 <= this.itemId && this.itemId <= 19) {
			message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.sellMain00"));
		} else if (20 <= this.itemId && this.itemId <= 27) {
			message.text = Local.StringHelper.ReplaceSpecialChar(this.ad.GetString("sceneMode00a.sellMain01"));
		}
		this.Wait(1.0f, delegate {
			this.DialogFinished();
		});
	}

	private void onUranai (params object[] args)
	{
		AppAudioMasterComponent.ButtonClick();
		this.state = LocalState.None;
		this.buttonUranai.SourceImageTop += 56;
		this.OnUranaiClicked();
		this.DialogFinished();
	}
	
	private void onMouseEvent (int evt, params object[] args)
	{
		switch (evt) {
		case Local.SceneHelper.MOUSE_DOWN:
			this.isMovingCursor = true;
			break;
		case Local.SceneHelper.MOUSE_MOVED:
			this.isMovingCursor = true;
			break;
		case Local.SceneHelper.MOUSE_UP:
			this.isMovingCursor = false;
			break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// This runs in every state and reads ud, so SetTargetItemInfo must have run before the
		// first Update.
		this.tekuBG.Teku = (int)this.ud.GetTeku();
		switch (this.state) {
		case LocalState.UserInput:
			int evt = Local.SceneHelper.MouseProcess (this, "SellAmountScrollBar");
			switch (evt) {
			case Local.SceneHelper.MOUSE_UP:
				this.isMovingCursor = false;
				break;
			}
			if (this.isMovingCursor) {
				this.cursorPoint = Local.SceneHelper.MousePositionRay.origin.x;
				if (this.cursorPoint < -110.0f) {
					this.cursorPoint = -110.0f;
					// Reaching either end clamps the cursor and ends the drag, so a new press is
					// needed to move it again.
					this.isMovingCursor = false;
				}
				if (this.cursorPoint > 110.0f) {
					this.cursorPoint = 110.0f;
					this.isMovingCursor = false;
				}
				Vector3 pos = this.cursor.transform.position;
				pos.x =  this.cursorPoint;
				this.cursor.transform.position = pos;
				pos = this.left.transform.localPosition;
            	// The left and right bars stay 110 units to either side of the cursor.
            	pos.x =  this.cursorPoint - 110.0f;
				this.left.transform.localPosition = pos;
				pos = this.right.transform.localPosition;
            	pos.x =  this.cursorPoint + 110.0f;
				this.right.transform.localPosition = pos;
				// With itemMax 5, cursor 0 gives point 0.5 and amount (int)(4*0.5)+1 = 3. Cursor
				// 50 gives point 0.727 and (int)2.91+1 = 3. Only cursor 110 reaches 5, because of
				// truncation.
				float point = (this.cursorPoint + 110.0f) / 220.0f;
				this.sellAmount = (int)((this.itemMax - 1) * point) + 1;
				this.amount.text = this.sellAmount.ToString();
				this.totalTeku.text = (this.sellAmount * this.itemTanka).ToString();
			}
			if (LocalSceneBase.CheckBackKeyDownOnce()) {
				this.procModoru();
			}
			break;
		}
	}
	
	public void SetTargetItemInfo(int id, ApplicationData ad, UserData ud)
	{
		this.ad = ad;
		this.ud = ud;
		this.itemId = id;
		GameItem item = ad.GetGameItem(id);
		int alt_id = this.itemId;
		// Ids 14, 16, 17 and 18 take the icon cell of 18, 17, 14 and 16; the other ids, 15 and 19
		// included, use their own cell. SellSelectCellComponent.SetCellInfo uses the same swap.
		switch (this.itemId) {
		case 14:
			alt_id = 18;
			break;
		case 16:
			alt_id = 17;
			break;
		case 17:
			alt_id = 14;
			break;
		case 18:
			alt_id = 16;
			break;
		}
        // Id 14 maps to 18, giving top (17/8)*32 = 64 and left (17%8)*32 = 32 in the 8-column
        // atlas.
        this.itemIcon.SourceImageTop = (alt_id - 1) / 8 * 32;
        this.itemIcon.SourceImageLeft = (alt_id - 1) % 8 * 32;
		this.itemName.text = item.Name;
		if (14 <= id && id <= 19) {
			this.itemType.text = ad.GetString("mode00ItemSellView.food");
		} else if (20 <= id && id <= 27) {
			this.itemType.text = ad.GetString("mode00ItemSellView.drink");
		}
		Local.TextMeshHelper.SetAdjustText (this.itemDesc, Local.StringHelper.ReplaceSpecialChar(item.Text), 280.0f);
		this.itemTanka = item.ItemTeku;
		this.sellAmount = 1;
		// The maximum is the user's stock; updateScrollBar then puts amount 1 at the left end.
		this.itemMax = ud.GetSpecialItemAmount (id);
		this.message.text = ad.GetString ("sceneMode00a.sellInit00");
		this.updateScrollBar ();
	}
	
	private void updateScrollBar ()
	{
		float point = 0.0f;
		float width = 220.0f;
		// With a single item the division would be by zero, so point stays 0 and the cursor sits
		// at -110.
		if (this.itemMax != 1) {
			point = (float)(this.sellAmount - 1) / (float)(this.itemMax - 1);
		}
		Vector3 pos = this.cursor.transform.localPosition;
		// This is the inverse of Update's mapping: amount 3 of 5 gives point 0.5 and x = 220*0.5 -
		// 110 = 0.
		pos.x =  width * point - width/2;
		this.cursor.transform.localPosition = pos;
		pos = this.left.transform.localPosition;
        pos.x =  width * point - width/2 - 110.0f;
		this.left.transform.localPosition = pos;
		pos = this.right.transform.localPosition;
        pos.x =  width * point - width/2 + 110.0f;
		this.right.transform.localPosition = pos;
		this.amount.text = this.sellAmount.ToString();
		this.totalTeku.text = (this.sellAmount * this.itemTanka).ToString();
	}
}
