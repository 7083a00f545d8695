using UnityEngine;

// メニューボタン: 五つのボタンと, 押されたボタンをシーンのメニューハンドラへ渡すところ.
public partial class GameMenuButtonsComponent {
    private GameMenuButtonComponent buttonMap;
    private GameMenuButtonComponent buttonShiiku;
    private GameMenuButtonComponent buttonOmise;
    private GameMenuButtonComponent buttonZukan;
    private GameMenuButtonComponent buttonGuide;
    private MenuButtonState buttonState;

    /// <summary>
    /// Buttons are found by child name; a renamed child leaves its field null.
    /// </summary>
    void Awake() {
        buttonMap = Local.TransformHelper.FindChildComponent<GameMenuButtonComponent>(transform, "ButtonMap");
        buttonShiiku = Local.TransformHelper.FindChildComponent<GameMenuButtonComponent>(transform, "ButtonShiiku");
        buttonOmise = Local.TransformHelper.FindChildComponent<GameMenuButtonComponent>(transform, "ButtonOmise");
        buttonZukan = Local.TransformHelper.FindChildComponent<GameMenuButtonComponent>(transform, "ButtonZukan");
        buttonGuide = Local.TransformHelper.FindChildComponent<GameMenuButtonComponent>(transform, "ButtonGuide");
    }

    // 各ボタンの Local.MouseEventListener (Message "Clicked", Argument はそのボタンの MenuButtonState) から.
    // 押されたボタンを選択中にして, シーンの OnMenuButtonClicked へ.
    private void menuButtonClicked(int s) {
        // The selection is updated before any scene is notified.
        SetButtonState((MenuButtonState)s, 1);
        // Every LocalSceneBase gets the message; DontRequireReceiver lets scenes without
        // OnMenuButtonClicked skip it without an error.
        foreach (LocalSceneBase scene in FindObjectsOfType(typeof(LocalSceneBase))) {
            scene.SendMessage("OnMenuButtonClicked", (MenuButtonState)s, SendMessageOptions.DontRequireReceiver);
        }
    }
}
