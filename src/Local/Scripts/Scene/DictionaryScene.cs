using UnityEngine;

public class DictionaryScene : MonoBehaviour {

    void Awake()
    {
        Application.targetFrameRate = 30;        
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        Local.SceneHelper.MouseProcess(this);

        if( Input.anyKeyDown && Input.GetKey( KeyCode.Escape ) )
        {
            Application.LoadLevel( "Title" );
            return;
        }
    }
}
