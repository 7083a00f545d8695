/*
 * Shows an animated count in the child Teku text, looking that child up on every Update. teku is
 * created in Awake, so the setters must run afterwards, and subclasses extend setup through
 * onAwake, which runs once teku exists.
 */
using UnityEngine;
using Local;

public class TekuBGComponent : MonoBehaviour
{
	protected AnimationNumber teku;
	public int Teku
	{
		set
		{
			teku.SetNumber(value);
		}
	}
	
	public void SetInitialTeku(long tk)
	{
		teku.SetNumber((int)tk, true);
	}
	
	public bool IsAnimating
	{
		get
		{
			return teku.IsAnimating;
		}
	}
	
	void Awake()
	{
		teku = new AnimationNumber(0, 6);
		teku.SetNumber(0);
		onAwake();
	}

	protected virtual void onAwake()
	{
	}

	void Update()
	{
		teku.Update();
		MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "Teku").Text = teku.DisplayValue.ToString();
	}
}
