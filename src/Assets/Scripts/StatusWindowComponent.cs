/*
 * Shows two value pairs, kenkou and manpuku, as counting numbers and right-trimmed gauges. The
 * setters give targets to AnimationNumber instances created in Awake, so they must run after
 * Awake. Each Update ticks all four numbers, writes their display values as text and trims each
 * gauge by 1 - current / max.
 */
using UnityEngine;
using Local;

public class StatusWindowComponent : MonoBehaviour
{
	/// <summary>
	/// When true, the gauges divide by the animated max display value and the flag clears once both
	/// max numbers stop animating; otherwise they divide by the max's CurrentValue.
	/// </summary>
	public bool IsAnimateByDenominator = false;
	private AnimationNumber kenkouMaxNum;
	private AnimationNumber kenkouCurrentNum;
	private AnimationNumber manpukuMaxNum;
	private AnimationNumber manpukuCurrentNum;

	AppUIFontPlane uiKenkouMax;
	AppUIFontPlane uiKenkouCurrent;
	AppUIFontPlane uiManpukuMax;
	AppUIFontPlane uiManpukuCurrent;
	
	AppUIPlane uiKenkouGauge;
	AppUIPlane uiManpukuGauge;
	
	/// <summary>
	/// True while any of the four numbers is still counting.
	/// </summary>
	public bool IsAnimating
	{
		get
		{
			return kenkouMaxNum.IsAnimating || kenkouCurrentNum.IsAnimating
				|| manpukuMaxNum.IsAnimating || manpukuCurrentNum.IsAnimating;
		}
	}
	
	public void Awake()
	{
		IsAnimateByDenominator = false;
		kenkouMaxNum = new AnimationNumber(0, 6);
		kenkouCurrentNum = new AnimationNumber(0, 6);
		manpukuMaxNum = new AnimationNumber(0, 6);
		manpukuCurrentNum = new AnimationNumber(0, 6);
		
		uiKenkouGauge = Local.TransformHelper.FindChildComponent<AppUIPlane>(this.transform, "KenkouGauge");
		uiManpukuGauge = Local.TransformHelper.FindChildComponent<AppUIPlane>(this.transform, "ManpukuGauge");
		
		// Both gauges start fully trimmed, that is empty, until the first Update sets them.
		uiKenkouGauge.CutRightMargin(1);
		uiManpukuGauge.CutRightMargin(1);
		
		uiKenkouMax = Local.TransformHelper.FindChildComponent<AppUIFontPlane>(this.transform, "KenkouNumMax");
		uiKenkouCurrent = Local.TransformHelper.FindChildComponent<AppUIFontPlane>(this.transform, "KenkouNumCurrent");
		uiManpukuMax = Local.TransformHelper.FindChildComponent<AppUIFontPlane>(this.transform, "ManpukuNumMax");
		uiManpukuCurrent = Local.TransformHelper.FindChildComponent<AppUIFontPlane>(this.transform, "ManpukuNumCurrent");
	}
	
	public void Update()
	{
		kenkouMaxNum.Update();
		kenkouCurrentNum.Update();
		manpukuMaxNum.Update();
		manpukuCurrentNum.Update();
		
		uiKenkouMax.Text = kenkouMaxNum.DisplayValue.ToString();
		uiKenkouCurrent.Text = kenkouCurrentNum.DisplayValue.ToString();
		uiManpukuMax.Text = manpukuMaxNum.DisplayValue.ToString();
		uiManpukuCurrent.Text = manpukuCurrentNum.DisplayValue.ToString();
		
		if(IsAnimateByDenominator)
		{
			// E.g. a current display of 30 over a max of 120 trims 0.75, leaving a quarter of the
			// gauge.
			uiKenkouGauge.CutRightMargin(1.0f - kenkouCurrentNum.RealDisplayValue / kenkouMaxNum.RealDisplayValue);
			uiManpukuGauge.CutRightMargin(1.0f - manpukuCurrentNum.RealDisplayValue / manpukuMaxNum.RealDisplayValue);

			if(!kenkouMaxNum.IsAnimating && !manpukuMaxNum.IsAnimating)
			{
				IsAnimateByDenominator = false;
			}
		}
		else
		{
			uiKenkouGauge.CutRightMargin(1.0f - kenkouCurrentNum.RealDisplayValue / (float)kenkouMaxNum.CurrentValue);
			uiManpukuGauge.CutRightMargin(1.0f - manpukuCurrentNum.RealDisplayValue / (float)manpukuMaxNum.CurrentValue);
		}
	}
	
	public int KenkouMax
	{
		set
		{
			kenkouMaxNum.SetNumber(value);
		}
	}
	public int KenkouCurrent
	{
		set
		{
			kenkouCurrentNum.SetNumber(value);
		}
	}
	public int ManpukuMax
	{
		set
		{
			manpukuMaxNum.SetNumber(value);
		}
	}
	public int ManpukuCurrent
	{
		set
		{
			manpukuCurrentNum.SetNumber(value);
		}
	}
}
