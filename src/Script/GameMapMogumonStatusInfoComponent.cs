/*
 * Runs the same up-and-down slide as the info panel, 36 units at 4.5 per frame. It also fades the
 * next and previous buttons with the offset, and picks a language-specific texture and name-label
 * region in Start. Position is rebuilt each frame from the local position captured in Start.
 */
using UnityEngine;

public class GameMapMogumonStatusInfoComponent : MonoBehaviour
{
		private enum LocalState
		{
				None,
				MovingDown,
				Stop,
				MovingUp
		}
		;

		private AppUIAlphaPlane nextButton;
		private AppUIAlphaPlane prevButton;

		private LocalState state;

		private float movingAmount;
		private Vector3 originalPosition;
		private float movingUnit;

		public void StartMovingDown ()
		{
				this.state = LocalState.MovingDown;
		}

		public void StartMovingUp ()
		{
				this.state = LocalState.MovingUp;
		}

		// Use this for initialization
		protected virtual void Awake ()
		{
				movingAmount = 0;
				state = LocalState.Stop;
				movingUnit = 4.5f;

				nextButton = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIAlphaPlane> (this, "MogumonNext");
				prevButton = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIAlphaPlane> (this, "MogumonPrev");
		}

		private void Start ()
		{
			if (Application.systemLanguage == SystemLanguage.Japanese) {
					GetComponent<SimpleTextureAPlane> ().SetTexture2DFromResources ("Drawable/Map/mapselect");
					// Japanese and other languages use different textures, and the name label gets
					// a different SourceImageTop to match.
					Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "BGInfoMogumonName").SourceImageTop = 352;
			} else {
					GetComponent<SimpleTextureAPlane> ().SetTexture2DFromResources ("Drawable/Map/mapselect_us");
					Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "BGInfoMogumonName").SourceImageTop = 376;
			}		
			originalPosition = this.transform.localPosition;
		}

		// Update is called once per frame
		private void Update ()
		{
				switch (this.state) {
				case LocalState.None:
				case LocalState.Stop:
						break;
				case LocalState.MovingUp:
						movingAmount += movingUnit;
						if (movingAmount >= 0) {
								movingAmount = 0;
								this.state = LocalState.Stop;
						}
						// Alpha follows the offset linearly: an offset of 0 gives 1 and -36 gives
						// 0, so after four frames down (-18) both buttons are at 0.5. Alpha is
						// updated only while moving.
						prevButton.AlphaValue = ((36.0f + movingAmount) / 36.0f);
						nextButton.AlphaValue = ((36.0f + movingAmount) / 36.0f);
						break;
				case LocalState.MovingDown:
						movingAmount -= movingUnit;
						if (movingAmount <= -36) {
								movingAmount = -36;
								this.state = LocalState.Stop;
						}
						prevButton.AlphaValue = ((36.0f + movingAmount) / 36.0f);
						nextButton.AlphaValue = ((36.0f + movingAmount) / 36.0f);
						break;
				}

				Vector3 v = this.originalPosition;
				v.y += this.movingAmount;
				this.transform.localPosition = v;
		}
}
