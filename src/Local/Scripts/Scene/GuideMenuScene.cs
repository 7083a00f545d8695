using UnityEngine;

public class GuideMenuScene : MonoBehaviour {

    void Awake()
    {
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        Local.SceneHelper.MouseProcess(this);
    }
}
