/*
 * Plays a paged sequence of background pictures and text images (opening, ending, new egg or
 * completion), chosen from the playing data. Awake creates a black fader and reads the replay
 * flag, and Start finds the image, cursor and text planes and picks the first state. Update walks
 * the pages: it swaps the background, fades the text in, waits for a click, fades the text out and
 * advances, then fades the whole scene out. At the end it either loads Osewa or, in replay mode,
 * calls OnSceneFinished. StartScene lets outside code begin playback, and startFlag covers a call
 * made before Start runs.
 */
using System;
using Local;
using UnityEngine;

/// <summary>
/// オーピングシーン
/// </summary>
public class OpeningScene : MonoBehaviour
{
    /// <summary>
    /// 背景ベースパス
    /// </summary>
    private const string BGBasePath = "Drawable/OPED/";

	private UserData ud;
    /// <summary>
    /// Read from the playing data in Awake. In replay mode the fader sits at z -400, ads are not
    /// switched on, playback waits for StartScene, and the end calls OnSceneFinished instead of
    /// loading a level.
    /// </summary>
    private bool isReplayMode;

    /// <summary>
    /// フェードプレーンのゲームオブジェクト
    /// </summary>
    private GameObject Fader;

    /// <summary>
    /// フェードプレーン
    /// </summary>
    private SimpleAlphaPlane FadePlane;

	/// <summary>
	/// シナリオページ位置
	/// </summary>
	private int page;

    /// <summary>
    /// シーンの状態遷移
    /// </summary>
    private LocalState state = LocalState.None;

    /// <summary>
    /// 背景テクスチャプレーン
    /// </summary>
    private SimpleTextureAPlane MainImage = null;

    /// <summary>
    /// マウスカーソル(上向き矢印)
    /// </summary>
    private SsSprite MainCursor = null;

    /// <summary>
    /// テキストフェード用テクスチャプレーン
    /// </summary>
    private SimpleAlphaTextureAPlane MainTextImage = null;

    /// <summary>
    /// シーンフェードコールバック
    /// </summary>
    public System.Action OnSceneFinished = () => { };

	/// <summary>
	/// 通常オープニング用データ
	/// </summary>
	private Scenario[] opening = new Scenario[]
    {
		new Scenario(BGBasePath + "opedbg01", "oped00"),
        new Scenario(BGBasePath + "opedbg02", "oped01"),
        new Scenario(string.Empty, "oped02"),
        new Scenario(string.Empty, "oped03"),
        new Scenario(string.Empty, "oped04"),
        new Scenario(string.Empty, "oped05"),
        new Scenario(BGBasePath + "opedbg08", "oped06"),
        new Scenario(BGBasePath + "opedbg03", "oped07"),
    };

	/// <summary>
	/// An empty image keeps the previous background, because ChangeBG skips it. An empty text keeps
	/// the previous text on screen, because BeginFadeIn skips it.
	/// </summary>
	private Scenario[] ending = new Scenario[]
    {
        new Scenario(BGBasePath + "opedbg04", "oped08"),
        new Scenario(string.Empty, "oped09"),
        new Scenario(BGBasePath + "opedbg05", "oped10"),
        new Scenario(string.Empty, "oped11"),
        new Scenario(string.Empty, "oped12"),
        new Scenario(BGBasePath + "opedbg06", "oped13"),
        new Scenario(string.Empty, "oped14"),
        new Scenario(BGBasePath + "opedbg08", "oped15"),
        new Scenario(BGBasePath + "opedbg07", "oped16"),
    };

    private Scenario[] newEgg = new Scenario[] {
		new Scenario (BGBasePath + "opedbg07", "oped17"),
		new Scenario (string.Empty, "oped18"),
		new Scenario (BGBasePath + "opedbg08", "oped22"),
		new Scenario (BGBasePath + "opedbg09", "oped23"),
		new Scenario (string.Empty, "oped24")
	};

	/// <summary>
	/// The third entry has no text, so at the click on page 1 BeginFadeOut skips the text fade-out.
	/// Page 2 then swaps to opedbg08 while oped20 stays visible, and page 3 brings in oped21.
	/// </summary>
	private Scenario[] complete = new Scenario[] {
		new Scenario(BGBasePath + "opedbg09", "oped19"),
		new Scenario(BGBasePath + "opedbg07", "oped20"),
		new Scenario(BGBasePath + "opedbg08", string.Empty),
        new Scenario(BGBasePath + "opedbg10", "oped21")
	};

    /// <summary>
    /// 現在実行中のシナリオ
    /// </summary>
    Scenario[] currentScenario;

	/// <summary>
	/// シナリオ用２要素データ構造体
	/// </summary>
	private class Scenario
	{
		/// <summary>
		/// A resource path for LocalResourceManager.Load, or empty.
		/// </summary>
		public string image;
		/// <summary>
		/// Holds a bare key until applyLocalize rewrites it in place into a language-specific
		/// resource path.
		/// </summary>
		public string text;

		public Scenario(string i, string t)
		{
			this.image = i;
			this.text = t;
		}
	}

	/// <summary>
	/// シーンの状態
	/// </summary>
	private enum LocalState
	{
		None,
		Initial,
		SceneFadeIn,
		ChangeBG,
		BeginFadeIn,
		FadingIn,
		UserWait,
		BeginFadeOut,
		FadingOut,
		SceneFadeOut,
		SceneFadingOut,
		EndPlaying
	}

    /// <summary>
    /// Set by StartScene; if that runs before Start, Start still ends in Initial even in replay
    /// mode.
    /// </summary>
    bool startFlag;

    void Awake()
    {
        Application.targetFrameRate = 30;

        startFlag = false;

		this.isReplayMode = AppHelper.GetPlayingData().IsReplayMode;

		this.ud = GameDataInstance.TryLoad().CurrentData;

		if (ud.IsEventOpeningDone() == false)
		{
			this.state = LocalState.Initial;
		}

        var faderPrefab = LocalResourceManager.Load("Prefabs/Fader");
        if (this.isReplayMode == false)
        {
			AndroidAdMob.SetShowAds(true);
			
			this.Fader = Instantiate(faderPrefab) as GameObject;
        }
        else
        {
			this.Fader = Instantiate(faderPrefab, new Vector3 (0, 0, -400), Quaternion.identity) as GameObject;
		}

        this.FadePlane = this.Fader.GetComponent<SimpleAlphaPlane>();
        // The fader starts opaque black, so nothing shows until Initial begins the fade-in.
        this.FadePlane.CurrentColor = Color.black;
    }

    void Start()
    {
        this.MainImage = GameObject.Find("MainImage").GetComponent<SimpleTextureAPlane>();
        this.MainCursor = GameObject.Find("MainCursor").GetComponent<SsSprite>();
        this.MainTextImage = GameObject.Find("MainTextImage").GetComponent<SimpleAlphaTextureAPlane>();

        MonoBehaviourHelper.SetRenderVisible(this.MainCursor, false);

		// In replay mode playback stays in None until StartScene is called.
		if (isReplayMode == false)
		{
			this.state = LocalState.Initial;
		}
		else
		{
			this.state = LocalState.None;
		}

        if (startFlag == true)
        {
            this.state = LocalState.Initial;
        }
    }

    public void StartScene()
    {
        this.state = LocalState.Initial;

        startFlag = true;
    }

    void Update()
    {
        switch (this.state)
        {
            // 初期化状態
            case LocalState.Initial:

				// Opening and any value not listed both fall back to the opening pages.
				switch (AppHelper.GetPlayingData().TargetPlayingScene)
				{
				case GamePlayingData.PlayingScene.Opening:
				default:
					this.currentScenario = this.opening;
					break;
				case GamePlayingData.PlayingScene.Ending:
					this.currentScenario = this.ending;
					break;
				case GamePlayingData.PlayingScene.NewEgg:
					this.currentScenario = this.newEgg;
					break;
				case GamePlayingData.PlayingScene.Complete:
					this.currentScenario = this.complete;
					break;
				}

				// Text keys become full paths here, before any page is loaded.
				applyLocalize(this.currentScenario);
				
				// Alpha is forced to 1 so the fade-in starts from fully black.
				this.FadePlane.Alpha = 1.0f;
				this.FadePlane.StartFadeIn();
				
				this.state = LocalState.ChangeBG;
				break;

            // 背景を変更する
            case LocalState.ChangeBG:

                // 画像が空もしくはnullの場合、メイン画像は変更されません（前のままの絵が選択される）
                if (string.IsNullOrEmpty(this.currentScenario[page].image) == false)
                {
					this.MainImage.CurrentTexture = LocalResourceManager.Load(this.currentScenario[page].image) as Texture2D;

					// Frees assets that are no longer referenced, such as a background that was
					// just replaced.
					Resources.UnloadUnusedAssets();
				}

				this.state = LocalState.BeginFadeIn;
                break;

            // フェードインの開始
            case LocalState.BeginFadeIn:

                MonoBehaviourHelper.SetRenderVisible(this.MainCursor, false);

                // テキストが空もしくはnullの場合、テキストは残り続けます（前のままのテキストが表示される）
                if (string.IsNullOrEmpty(this.currentScenario[page].text) == false)
                {
                    // Alpha is zeroed before the new texture is assigned, so the new text rises
                    // from invisible instead of flashing at the old alpha.
                    this.MainTextImage.BaseColorAlpha = 0;
					this.MainTextImage.CurrentTexture = LocalResourceManager.Load(this.currentScenario[page].text) as Texture2D;
					
					this.MainTextImage.StartFadeIn();

					Resources.UnloadUnusedAssets();
				}

				this.state = LocalState.FadingIn;
                break;

            // フェードイン
            case LocalState.FadingIn:
                // The cursor appears only after the text fade has finished, showing that a click
                // is now accepted.
                if (this.MainTextImage.IsFading == false)
                {
                    MonoBehaviourHelper.SetRenderVisible(this.MainCursor, true);
                    this.state = LocalState.UserWait;
                }
                break;

            // ユーザ入力待ち
            case LocalState.UserWait:
                // Reads the primary mouse button, which Unity also raises for a touch.
                if (Input.GetMouseButtonDown(0))
                {
                    this.state = LocalState.BeginFadeOut;
                }
                break;

            // フェードアウトの開始
            case LocalState.BeginFadeOut:
                MonoBehaviourHelper.SetRenderVisible(this.MainCursor, false);

                // 次の文字列が空もしくはnullの場合、フェードアウトせずにフェードインを実行します
                if ((this.currentScenario.Length > page + 1) && (string.IsNullOrEmpty(this.currentScenario[page+1].text) == true))
                {
                    // With no fade started, IsFading stays false, so FadingOut advances on the
                    // next frame and leaves the current text on screen. On the last page, page+1
                    // is out of range, so the text always fades out.
                    this.state = LocalState.FadingOut;    
                }
                else
                {
                    this.MainTextImage.StartFadeOut();
                    this.state = LocalState.FadingOut;
                }
                break;

            // フェードアウト
            case LocalState.FadingOut:
                if (this.MainTextImage.IsFading == true)
                {
                    break;
                }

                // Example: the opening has 8 pages, so after page 7 the page becomes 8, 8 <= 8
                // holds, and the scene fade-out begins.
                this.page++;
                // 現在のシナリオの次のシナリオが無かった場合
                if (this.currentScenario.Length <= this.page)
                {
                    // シーンのフェードアウト開始
                    this.state = LocalState.SceneFadeOut;
                }
                else
                {
					// 次のシナリオを表示
					this.state = LocalState.ChangeBG;
                }
                break;

            // シーンのフェードアウト開始
            case LocalState.SceneFadeOut:

				// Alpha is reset to 0 so the fader darkens from clear to black over the last page.
				this.FadePlane.Alpha = 0.0f;
				this.FadePlane.StartFadeOut();

				this.state = LocalState.SceneFadingOut;
                break;

            // シーンのフェードアウト
            case LocalState.SceneFadingOut:
                if (this.FadePlane.IsFading == true)
                {
                    break;
                }

                this.state = LocalState.EndPlaying;
                break;

            // シーンの終了
            case LocalState.EndPlaying:

                // Set to None first so this block runs only once, even though a level load or
                // callback follows.
                this.state = LocalState.None;

                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                
				// Outside replay, Osewa is loaded only if the opening event is not yet marked
				// done; otherwise this block loads nothing.
				if (this.isReplayMode == false)
				{
					if (this.ud.IsEventOpeningDone() == false)
					{
						// おせわ画面へ移行
						Application.LoadLevel ("Osewa");
					}
				}
				else
				{
					this.OnSceneFinished();		
				}
				
				break;
		}
    }
    
    /// <summary>
    /// destroy…
    /// </summary>
    void OnDestroy()
    {
        // The fader created in Awake is destroyed together with this component.
        MonoBehaviourHelper.DestroySafety(this.Fader);
    }

	/// <summary>
	/// Rewrites each page's text in place. An empty or null text becomes empty, so the later
	/// emptiness checks still skip it. Otherwise a Japanese system gets "Drawable/OPED/jp/oped00"
	/// for key oped00, and any other language gets "Drawable/OPED/en/oped00_us".
	/// </summary>
	private static void applyLocalize(Scenario[] scenarios)
	{
		foreach (var scenario in scenarios)
		{
			if (string.IsNullOrEmpty(scenario.text))
			{
				scenario.text = string.Empty;
			}
			else
			{
				switch (Application.systemLanguage)
				{
                    // 日本語
				    case SystemLanguage.Japanese:
					
						scenario.text = "Drawable/OPED/jp/" + scenario.text;
						break;
					
                    // それ以外（洋風言語圏を期待）
					default:
					scenario.text = "Drawable/OPED/en/" + scenario.text + "_us";
					break;
				}
			}
		}
	}
}
