/*
 * Draws a row of stars cut from a texture: buildCore picks the source row by StarType and a width
 * of 20 per star before the base build, and the mesh step hides the plane for zero or fewer stars
 * or else shifts every vertex right.
 */
using UnityEngine;

/// <summary>
/// 食べ物の満足度とレア度の星の数を表示する
/// </summary>
public class AppUIStarPlane : SimpleTextureAPlane {

	public enum AppStarType {
		OrangeStar,
		BlueStar,
	}

	public AppStarType StarType;
	public int StarAmount;

	/// <summary>
	/// ビルドコア
	/// </summary>
	protected override void buildCore() {
		/// ソース画像指定
		switch(StarType) {
		case AppStarType.OrangeStar:
			// カカオの星
			SourceImageTop = 0;
			break;
		case AppStarType.BlueStar:
			// マホーの星
			SourceImageTop = 16;
			break;
		}

		SourceImageWidth = StarAmount * 20;

		base.buildCore();
	}

	/// <summary>
	/// セットバーテックスアンドトライアングル
	/// </summary>
	protected override void setVerticesAndTrianglesToMesh() {
		base.setVerticesAndTrianglesToMesh();

		if(StarAmount <= 0) {
			Local.MonoBehaviourHelper.SetRenderVisible(this, false);
			return;
		}
		else {
			Local.MonoBehaviourHelper.SetRenderVisible(this, true);
		}

		var vs = currentMesh.vertices;
		for(int i = 0;i < vs.Length;i++) {
			// For 3 stars the width is 60 and each vertex moves (3 - 1) * 10 = 20.
			vs[i].x += (StarAmount - 1) * 10;
		}
		currentMesh.vertices = vs;
	}
}
