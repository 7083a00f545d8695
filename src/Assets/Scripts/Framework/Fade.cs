/*
 * Animates the alpha of a SimpleSprite on the same GameObject over a time in seconds, 0.6 by
 * default. Each Play method resets a shared completion flag, stops any running fade with
 * StopAllCoroutines, and starts one coroutine that sets alpha once per frame. Callers poll the
 * IsEnd methods until the flag turns true.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fade制御クラス
/// </summary>
[AddComponentMenu("Framework/Fade")]
public class Fade : MonoBehaviour
{
    private static float DEFAULT_TIME = 0.6f;

    private float fadeTime;
    private bool isEnd;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void PlayFadeIn()
    {
        PlayFadeIn(DEFAULT_TIME);
    }

    public void PlayFadeIn(float time)
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        if (sp != null)
        {
            isEnd = false;
            fadeTime = time;
            // Stopping first keeps an earlier fade from writing alpha alongside this one, since
            // both fades share isEnd and the sprite.
            StopAllCoroutines();
            StartCoroutine(FadeIn());
        }
        else
        {
            Debug.Log("not fade sprite");
        }
    }

    public bool IsEndFadeIn()
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        if (sp == null)
        {
            // Without a sprite this reports not finished, while IsEndFadeOut reports finished in
            // the same case.
            return false;
        }

        return isEnd;
    }

    public void PlayFadeOut()
    {
        PlayFadeOut(DEFAULT_TIME);
    }

    public void PlayFadeOut(float time)
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        // Without a sprite nothing starts and, unlike PlayFadeIn, nothing is logged.
        if (sp != null)
        {
            isEnd = false;
            fadeTime = time;
            StopAllCoroutines();
            StartCoroutine(FadeOut());
        }
    }

    public bool IsEndFadeOut()
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        if (sp == null)
        {
            return true;
        }

        return isEnd;
    }

    private IEnumerator FadeIn()
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        float alpha = 1.0f;
        // Alpha is the share of fadeTime still remaining. With a time of 0.6 and a 0.2 s frame,
        // the second frame sets alpha to 0.4 / 0.6 ≈ 0.67. Once alpha reaches zero or below, it is
        // clamped to 0 and isEnd is set.
        float workFadeTime = fadeTime;
        while (true)
        {
            if (alpha <= 0.0f)
            {
                sp.alpha = 0.0f;
                isEnd = true;
                break;
            }

            sp.alpha = alpha;

            workFadeTime -= Time.deltaTime;
            alpha = workFadeTime / fadeTime;
            yield return null;
        }

        yield return null;
    }

    private IEnumerator FadeOut()
    {
        SimpleSprite sp = GetComponent<SimpleSprite>();
        float alpha = 0.0f;
        // Counts elapsed time upward, so alpha rises from 0 and is clamped to 1 once the elapsed
        // time reaches fadeTime.
        float workFadeTime = 0.0f;
        while (true)
        {
            if (alpha >= 1.0f)
            {
                sp.alpha = 1.0f;
                isEnd = true;
                break;
            }

            sp.alpha = alpha;

            workFadeTime += Time.deltaTime;
            alpha = workFadeTime / fadeTime;
            yield return null;
        }

        yield return null;
    }
}
