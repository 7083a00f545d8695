/*
 * Shows an animated count in the child Teku text, and fades this plane and that text together
 * through AlphaValue.
 */
using UnityEngine;
using Local;

public class TekuBGAlphaComponent : MonoBehaviour
{
	AppUIAlphaPlane thisPlane;
	AppUIFontAlphaPlane tekuText;
	
	public Color ColorForAlpha;
	
	/// <summary>
	/// Sets the plane's alpha and copies it into ColorForAlpha, which is pushed as _TintColor on
	/// the text's material.
	/// </summary>
	public float AlphaValue
	{
		set
		{
			thisPlane.AlphaValue = value;
			this.ColorForAlpha.a = value;
			tekuText.renderer.material.SetColor("_TintColor", this.ColorForAlpha);
		}
	}
	
	protected AnimationNumber teku;
	public int Teku
	{
		set
		{
			// Ignored until teku exists.
			if(teku == null)
				return;
			teku.SetNumber(value);
		}
	}
	
	/// <summary>
	/// May run before Awake; it creates teku if needed, and Awake then keeps that instance. The
	/// long is cast to int.
	/// </summary>
	public void SetInitialTeku(long tk)
	{
		if(teku == null)
		{
			teku = new AnimationNumber(0, 6);
			teku.SetNumber(0);
		}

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
		if(teku == null)
		{
			teku = new AnimationNumber(0, 6);
			teku.SetNumber(0);
		}
		
		thisPlane = this.GetComponent<AppUIAlphaPlane>();
		tekuText = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontAlphaPlane>(this, "Teku");
		ColorForAlpha = Color.white;
	}
	
	void Update()
	{
		teku.Update();
		tekuText.Text = teku.DisplayValue.ToString();
	}
}
