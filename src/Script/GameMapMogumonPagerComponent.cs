/*
 * Relays clicks on the next and previous buttons to the two public callbacks, which default to
 * no-ops. It also lets the owner show or hide either button through SetPagerButtonsVisible.
 */
using System;
using UnityEngine;

public class GameMapMogumonPagerComponent : MonoBehaviour
{
		private AppUIAlphaPlane nextButton;
		private AppUIAlphaPlane prevButton;

	public Action OnNextButtonClicked = () => {};
	public Action OnPrevButtonClicked = () => {};



	/// <summary>
	/// prev and next each control their own button independently.
	/// </summary>
	public void SetPagerButtonsVisible(bool prev, bool next)
	{
		Local.MonoBehaviourHelper.SetRenderVisible(this.prevButton, prev);
		Local.MonoBehaviourHelper.SetRenderVisible(this.nextButton, next);
	}

	private void Awake ()
	{
		nextButton = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIAlphaPlane> (this, "MogumonNext");
		prevButton = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIAlphaPlane> (this, "MogumonPrev");
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	/// <summary>
	/// Invokes the subscriber with no arguments; the click arguments are discarded.
	/// </summary>
	private void eventHandlerNextMogumonNatsukiMeter(params object[] arg)
	{
		OnNextButtonClicked();
	}
	
	private void eventHandlerPrevMogumonNatsukiMeter(params object[] arg)
	{
		OnPrevButtonClicked();
	}
}
