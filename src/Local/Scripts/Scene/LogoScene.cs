/*
 * Shows a logo screen: Awake loads the save data, fixes 30 frames per second, creates a fader from
 * a prefab and sets its color to black with Alpha 0. Update then steps a state machine, one state
 * change per frame, through fade in, a wait, fade out and finally loading the Title scene.
 */
using UnityEngine;
using Local;

public class LogoScene : MonoBehaviour {

    GameObject Fader;

    enum LocalState
    {
        BeginFadeIn,
        FadingIn,
        Waiting,
        BeginFadeOut,
        FadingOut,
        End,
    }

    LocalState state;
    int waitFrames = 30;

    void Awake()
    {
        // セーブファイル読み込み
        GameDataInstance.TryLoad();

		Application.targetFrameRate = 30;
		// Counting targetFrameRate frames makes the wait last roughly one second at the rate set
		// above.
		waitFrames = Application.targetFrameRate;

		// フェーダー用の板
        var faderPrefab = LocalResourceManager.Load( "Prefabs/Fader" );
		Fader = Instantiate( faderPrefab ) as GameObject;

		FadePlane.CurrentColor = Color.black;
		FadePlane.Alpha = 0.0f;
	}

	SimpleAlphaPlane FadePlane
    {
        get{ return Fader.GetComponent<SimpleAlphaPlane>(); }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        switch( state )
        {
        case LocalState.BeginFadeIn:
            FadePlane.StartFadeIn();
            state = LocalState.FadingIn;
            break;

        case LocalState.FadingIn:
            if( FadePlane.IsFading == false )
            {
                state = LocalState.Waiting;
            }
            break;

        case LocalState.Waiting:
            // The check runs before the decrement, so Waiting lasts waitFrames + 1 updates: 31 at
            // 30.
            if( waitFrames == 0 )
            {
                state = LocalState.BeginFadeOut;
            }
            waitFrames--;
            break;

        case LocalState.BeginFadeOut:
            FadePlane.StartFadeOut();
            state = LocalState.FadingOut;
            break;

        case LocalState.FadingOut:
            if( FadePlane.IsFading == false )
            {
                state = LocalState.End;
            }
            break;

        case LocalState.End:
            Application.LoadLevel( "Title" );
		    break;
		}
	}
}
