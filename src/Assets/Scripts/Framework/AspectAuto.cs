/*
 * Scales and shifts the attached object once in Start, when the serialized flag is set, so that
 * content laid out for a 2:3 portrait screen fits a screen of another aspect.
 */
using UnityEngine;

/// <summary>
/// _4:3端末でiPhone相当の見栄えにする
/// </summary>
[AddComponentMenu("Framework/AspectAuto")]
public class AspectAuto : MonoBehaviour
{
    [SerializeField]
    private bool isIPhoneFit = true;

    public bool IsIPhoneFit
    {
        get
        {
            return isIPhoneFit;
        }
        set
        {
            isIPhoneFit = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        // The fit runs only here, so changing IsIPhoneFit after Start has no effect.
        if (isIPhoneFit)
        {
            FitIphoneAspect();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void FitIphoneAspect()
    {
        float ratio = (float)Screen.height / Screen.width;
        // At a height/width of 1.5 this is 1 and nothing changes; on 1024x768 portrait, ratio is
        // about 1.333 and newRatio is 1.125, so x and y scale grow by 1.125 and y rises by 0.125.
        float newRatio = 1.5f / ratio;

        /* サイズ調整 */
        gameObject.transform.localScale = new Vector3(
            gameObject.transform.localScale.x * newRatio,
            gameObject.transform.localScale.y * newRatio,
            gameObject.transform.localScale.z);

        /* 位置調整 */
        gameObject.transform.localPosition = new Vector3(
            gameObject.transform.localPosition.x,
            gameObject.transform.localPosition.y - (1 - newRatio),
            gameObject.transform.localPosition.z);
    }
}
