using UnityEngine;

public partial class GameMapMainBGComponent
{
	// 探索できる六つの場所
	private SimpleTextureAPlane placeBokurano;
	private SimpleTextureAPlane placeHigashino;
	private SimpleTextureAPlane placeKinokono;
	private SimpleTextureAPlane placeOoana;
	private SimpleTextureAPlane placeSaihate;
	private SimpleTextureAPlane placeDangai;

	private void Awake ()
	{
		placeBokurano = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceBokurano");
		placeHigashino = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceHigashino");
		placeKinokono = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceKinokono");
		placeOoana = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceOoana");
		placeSaihate = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceSaihate");
		placeDangai = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "PlaceDangai");
	}
}
