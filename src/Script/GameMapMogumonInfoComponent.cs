/*
 * Slides this object down by up to 36 units and back up at 4.5 units per frame, eight frames each
 * way, relative to the local position captured in Start.
 */
using UnityEngine;

public class GameMapMogumonInfoComponent : MonoBehaviour
{
	private enum LocalState {
		None,
		MovingDown,
		Stop,
		MovingUp
	};

	private LocalState state;

	private float movingAmount;
	private Vector3 originalPosition;
	private float movingUnit;
	
	public void StartMovingDown()
	{
		this.state = LocalState.MovingDown;
	}
	
	public void StartMovingUp()
	{
		this.state = LocalState.MovingUp;
	}

	// Use this for initialization
	private void Awake ()
	{
		movingAmount = 0;
		state = LocalState.Stop;
		movingUnit = 4.5f;
	}

	private void Start()
	{
		originalPosition = this.transform.localPosition;

	}
	
	// Update is called once per frame
	private void Update ()
	{
		switch(this.state) {
		case LocalState.None:
		case LocalState.Stop:
			break;
		case LocalState.MovingUp:
			// The offset is clamped at 0, so the object ends exactly at its original position.
			movingAmount += movingUnit;
			if (movingAmount >= 0) {
					movingAmount = 0;
					this.state = LocalState.Stop;
					break;
			}
			break;
		case LocalState.MovingDown:
			movingAmount -= movingUnit;
			if (movingAmount <= -36) {
					movingAmount = -36;
					this.state = LocalState.Stop;
					break;
			}
			break;
		}

		// Position is rewritten every frame, even when stopped, so any other change to
		// localPosition is overwritten.
		Vector3 v = this.originalPosition;
		v.y += this.movingAmount;
		this.transform.localPosition = v;
	}

}
