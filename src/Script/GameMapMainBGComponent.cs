/*
 * Sets the map background and its six place planes to one texture chosen by system language, and
 * shows or hides each place by comparing a grow level and manpuku value with the per-place
 * requirements in MapPlaceData.
 */
using UnityEngine;

public partial class GameMapMainBGComponent : MonoBehaviour
{
	/// <summary>
	/// Maps place ids 0 to 5 to their planes; any other id yields null.
	/// </summary>
	private SimpleTextureAPlane getPlacePlane(int placeId) {
		switch (placeId) {
		case 0:
			return placeBokurano;
		case 1:
			return placeHigashino;
		case 2:
			return placeKinokono;
		case 3:
			return placeOoana;
		case 4:
			return placeSaihate;
		case 5:
			return placeDangai;
		default:
			return null;
		}
	}

		public void SetReachableVisible (int growLevel, int manpuku, MapPlaceData data)
		{

				foreach (MapPlaceDataEntry entry in data.Entries) {
						SimpleTextureAPlane placePlane = getPlacePlane(entry.id);
						// Both requirements must be met; for example an entry needing level 3 and
						// manpuku 50 stays hidden at level 3 with manpuku 40.
						if (entry.requiredGrowLevel <= growLevel && entry.requiredManpuku <= manpuku) {
								Local.MonoBehaviourHelper.SetRenderVisible (placePlane, true);
						} else {
								Local.MonoBehaviourHelper.SetRenderVisible (placePlane, false);
						}
				}




		}

		// Use this for initialization
		private void Start ()
		{
			Texture2D mapSwipeMapBGTexture;

			// Japanese systems get the default texture, all others the _us variant.
			if (Application.systemLanguage == SystemLanguage.Japanese) {
					mapSwipeMapBGTexture = (LocalResourceManager.Load ("Drawable/Map/mapselect") as Texture2D);
			} else {
					mapSwipeMapBGTexture = (LocalResourceManager.Load ("Drawable/Map/mapselect_us") as Texture2D);
			}
			GetComponent<SimpleTexturePlane> ().CurrentTexture = mapSwipeMapBGTexture;
			placeBokurano.CurrentTexture = mapSwipeMapBGTexture;
			placeDangai.CurrentTexture = mapSwipeMapBGTexture;
			placeHigashino.CurrentTexture = mapSwipeMapBGTexture;
			placeKinokono.CurrentTexture = mapSwipeMapBGTexture;
			placeOoana.CurrentTexture = mapSwipeMapBGTexture;
			placeSaihate.CurrentTexture = mapSwipeMapBGTexture;
		

		}
	
		// Update is called once per frame
		private void Update ()
		{
		}
}
