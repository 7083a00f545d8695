/*
 * Base for scene scripts: each framework update runs the overridable UpdateScene, and Unity pause
 * messages become OnScenePause or OnSceneFocus calls, each followed by a log line.
 */
using UnityEngine;

[ AddComponentMenu( "Framework/SceneFramework" ) ]
public class SceneFramework : FrameworkComponent {

	void Start () {
	}

    protected virtual void UpdateScene(){}

    // シーンがポーズしたときに呼ばれる
    public virtual void OnScenePause() {}

    // シーンがフォーカスしたときに呼ばれる
    public virtual void OnSceneFocus() {}

    protected override void UpdateComponent() {
        UpdateScene();
    }

    void OnApplicationPause(bool pause)
    {
        // Unity passes false when the app resumes.
        if (pause)
        {
            OnScenePause();
            FrameworkUtility.Log("scene pause");
        }
        else
        {
            OnSceneFocus();
            FrameworkUtility.Log("scene focus");
        }
    }
}
