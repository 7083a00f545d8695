/*
 * Moves this object's transform in equal steps, one per frame, from an offset of InitialPosition
 * toward TerminalPosition, both relative to where it stood when StartSliding ran. StartSliding
 * resets the step count and per-step delta; ReverseSliding reuses the current step, position and
 * delta, so it only walks back after a forward slide.
 */
using UnityEngine;
using System.Collections;
using System;

public class Slider : MonoBehaviour
{
    public Vector3 InitialPosition;
    public Vector3 TerminalPosition;

    private Vector3 currentPosition;
    private Vector3 basePosition;
    private int currentStep;
    public int steps;
    private Vector3 diff;

    private bool isSliding;
    public bool IsSliding { get{ return isSliding; } }

    private SlidingDirection dir;
    public SlidingDirection SlidingDir { get{ return dir; } }

    /// <summary>
    /// Both start as empty delegates so they can be invoked without null checks; ResetEvents
    /// restores only OnSlidingFinished.
    /// </summary>
    public Action OnSlidingBegun = () => { };
    public Action OnSlidingFinished = () => { };

    public enum SlidingDirection
    {
        None,
        LeftToRight,
        RightToLeft,
    }

    public void ResetEvents()
    {
        OnSlidingFinished = () => { };
    }

    public void StartSliding()
    {
        dir = SlidingDirection.LeftToRight;
        StartProcess();
        StartCoroutine( processSliding() );
    }

    public void ReverseSliding()
    {
        dir = SlidingDirection.RightToLeft;
        StartCoroutine( processReverseSliding() );
    }

    private IEnumerator processSliding()
    {
        isSliding = true;
        OnSlidingBegun();
        while( UpdateProcess() == true )
        {
            yield return null;
        }
        isSliding = false;
        OnSlidingFinished();
    }

    private IEnumerator processReverseSliding()
    {
        isSliding = true;
        OnSlidingBegun();
        while( ReverseProcess() == true )
        {
            yield return null;
        }
        isSliding = false;
        OnSlidingFinished();
    }

    private bool ReverseProcess()
    {
        if( 0 >= currentStep ){ return false; }

        currentPosition = currentPosition - diff;
        transform.position = currentPosition;
        currentStep--;

        return true;
    }

    private void StartProcess()
    {
        currentStep = 0;
        basePosition = transform.position;
        currentPosition = basePosition + InitialPosition;
        if( steps <= 0 ){ return; }
        // Example: InitialPosition (0,0,0), TerminalPosition (10,0,0) and steps 5 give diff
        // (2,0,0), and the first frame already lands at base plus 2; with steps zero or below,
        // diff keeps its old value and UpdateProcess stops at once.
        diff = ( ( TerminalPosition - InitialPosition ) / steps );
    }

    private bool UpdateProcess()
    {
        if( steps <= currentStep ){ return false; }

        currentPosition = currentPosition + diff;
        transform.position = currentPosition;
        currentStep++;

        return true;
    }
}
