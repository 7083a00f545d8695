/*
 * Builds Resources paths for sprites and images, choosing English variants by system language
 * where one is needed.
 */
using System;
using UnityEngine;

public static class ProgramData
{
	public static string CreateFoodResourcePath(int index)
	{
		string selectOption = "";
		// Only food 0 has an English variant; the index is padded to three digits, so 7 becomes
		// "food007".
		if (index == 0 && Application.systemLanguage != SystemLanguage.Japanese) {
			selectOption = "_us";
		}
		return string.Format("SpriteStudio/Foods/food{0:D3}{1}", index, selectOption);
	}
	
	public static string CreateCharaResourcePath(String imageName, int state)
	{
		// State 0 gives the "g" image and any other state gives "b".
		return "SpriteStudio/Chara/"+imageName+ (state == 0 ? "g" : "b");
	}

	// ガイド
	public static string CreateGuideResourcePath(int id)
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			// The id is not padded, so 3 gives "guide_03" and 12 gives "guide_012".
			return string.Format("Drawable/Guide/guide_0{0}", id);
		default:
			return string.Format("Drawable/Guide/guide_0{0}_us", id);
		}
	}
	
	public static string CreateMogumonListIconResourcePath(int id, int state)
	{
		// The id is padded to two digits, so id 5 with state 1 gives "mogu05_1".
		return string.Format("Drawable/CharaThumbnails/mogu{0:D2}_{1}", id, state);
	}
}
