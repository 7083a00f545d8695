/*
 * Maps characters to regions of a 512x512 digit atlas so text can be drawn from image glyphs.
 * CalcPos turns a pixel rectangle, measured from the image's top-left, into an ImageFontCharInfo
 * holding UVs and the pixel size. The static constructor builds one character table for each
 * AppUIFontType once and stores them in dic. getUVInfo reads the table for the current FontType on
 * every call, and returns emptyImageFontCharInfo for characters that table lacks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AppUIFont plane.
/// 座標計算用クラス
/// </summary>
internal class CalcPos{
	
	/// <summary>
	/// Atlas size in pixels, used as the divisor for every UV; a zero size would give infinite or
	/// NaN UVs.
	/// </summary>
	private float masterWidth;
	private float masterHeight;
	
	public CalcPos(float w, float h){
		this.masterWidth = w;
		this.masterHeight = h;
	}
	
	/// <summary>
	/// Top is measured downward from the image top, so V is flipped. For example, createInfo(4,
	/// 144, 8, 16) gives U from 4/512 = 0.0078 to 12/512 = 0.0234, and V from 1 - 160/512 = 0.6875
	/// to 1 - 144/512 = 0.71875.
	/// </summary>
	public ImageFontTexturePlane.ImageFontCharInfo createInfo(float left, float top, float width, float height){
		var v = new ImageFontTexturePlane.ImageFontCharInfo();
		var minU = (left)/this.masterWidth;
		var minV = 1F - (top + height)/this.masterHeight;		
		var maxU = (left + width)/this.masterWidth;
		var maxV = 1F - (top)/this.masterHeight;
		v.Height = height;
		v.Width = width;
		// The UVs are listed bottom-left, bottom-right, top-left, top-right; Width and Height stay
		// in pixels and are not scaled.
		v.UVs = new Vector2[]{new Vector2(minU, minV), new Vector2(maxU, minV), new Vector2(minU, maxV), new Vector2(maxU, maxV)};
		return v;
	}	
}

[AddComponentMenu("Talroto/Local/AppUIFontPlane")]
public class AppUIFontPlane : ImageFontTexturePlane{
	
	public enum AppUIFontType{
		White1_8x16,
		Black1_8x16,
		Orange1_16x16,
		Gray1_16x16,
		Black2_8x8,
		White2_8x12,
		Small,
		Normal
	}
	
	
	/// <summary>
	/// Each getUVInfo call reads this field, so a change applies from the next lookup on.
	/// </summary>
	public AppUIFontType FontType = AppUIFontType.White1_8x16;
	
	/// <summary>
	/// Filled once by the static constructor and shared read-only by all instances. Keys are
	/// AppUIFontType values and the values are char-keyed Hashtables.
	/// </summary>
	private static readonly System.Collections.Hashtable dic;
	
	static AppUIFontPlane(){
		
		// All the pixel coordinates below assume the atlas is 512 by 512 pixels.
		var p = new CalcPos(512, 512);
		dic = new System.Collections.Hashtable();
		
		var OFFSETX = 0F;
		
		/* white 1/8x16/8 */
		var info_white1_8x16 = new System.Collections.Hashtable();
		
		// Digits sit in 16-pixel cells, with each 8-wide glyph starting 4 pixels into its cell on
		// the row whose top is 144. For example, '3' starts at 4 + 48 = 52. Hashtable.Add throws
		// on a duplicate key, so each character can be added only once per table.
		OFFSETX = 4F;
		info_white1_8x16.Add('0', p.createInfo(OFFSETX, 144, 8, 16));
		info_white1_8x16.Add('1', p.createInfo(OFFSETX + 16, 144, 8, 16));
		info_white1_8x16.Add('2', p.createInfo(OFFSETX + 32, 144, 8, 16));
		info_white1_8x16.Add('3', p.createInfo(OFFSETX + 48, 144, 8, 16));
		info_white1_8x16.Add('4', p.createInfo(OFFSETX + 64, 144, 8, 16));
		info_white1_8x16.Add('5', p.createInfo(OFFSETX + 80, 144, 8, 16));
		info_white1_8x16.Add('6', p.createInfo(OFFSETX + 96, 144, 8, 16));
		info_white1_8x16.Add('7', p.createInfo(OFFSETX + 112, 144, 8, 16));
		info_white1_8x16.Add('8', p.createInfo(OFFSETX + 128, 144, 8, 16));
		info_white1_8x16.Add('9', p.createInfo(OFFSETX + 144, 144, 8, 16));
		
		/* black 1/8x16/8 */
		var info_black1_8x16 = new System.Collections.Hashtable();
		
		// Same cell layout as the white table, one row lower at a top of 168.
		OFFSETX = 4F;
		info_black1_8x16.Add('0', p.createInfo(OFFSETX, 168, 8, 16));
		info_black1_8x16.Add('1', p.createInfo(OFFSETX + 16, 168, 8, 16));
		info_black1_8x16.Add('2', p.createInfo(OFFSETX + 32, 168, 8, 16));
		info_black1_8x16.Add('3', p.createInfo(OFFSETX + 48, 168, 8, 16));
		info_black1_8x16.Add('4', p.createInfo(OFFSETX + 64, 168, 8, 16));
		info_black1_8x16.Add('5', p.createInfo(OFFSETX + 80, 168, 8, 16));
		info_black1_8x16.Add('6', p.createInfo(OFFSETX + 96, 168, 8, 16));
		info_black1_8x16.Add('7', p.createInfo(OFFSETX + 112, 168, 8, 16));
		info_black1_8x16.Add('8', p.createInfo(OFFSETX + 128, 168, 8, 16));
		info_black1_8x16.Add('9', p.createInfo(OFFSETX + 144, 168, 8, 16));
		
		/* black 2/8x8/8 */
		var info_black2_8x8 = new System.Collections.Hashtable();
		
		// These cells start at x = 256, with 6x8 glyphs inset 5 pixels on the row whose top is
		// 312, so '0' starts at 261 and '9' at 405.
		OFFSETX = 5F;
		info_black2_8x8.Add('0', p.createInfo(OFFSETX + 256, 312, 6, 8));
		info_black2_8x8.Add('1', p.createInfo(OFFSETX + 272, 312, 6, 8));
		info_black2_8x8.Add('2', p.createInfo(OFFSETX + 288, 312, 6, 8));
		info_black2_8x8.Add('3', p.createInfo(OFFSETX + 304, 312, 6, 8));
		info_black2_8x8.Add('4', p.createInfo(OFFSETX + 320, 312, 6, 8));
		info_black2_8x8.Add('5', p.createInfo(OFFSETX + 336, 312, 6, 8));
		info_black2_8x8.Add('6', p.createInfo(OFFSETX + 352, 312, 6, 8));
		info_black2_8x8.Add('7', p.createInfo(OFFSETX + 368, 312, 6, 8));
		info_black2_8x8.Add('8', p.createInfo(OFFSETX + 384, 312, 6, 8));
		info_black2_8x8.Add('9', p.createInfo(OFFSETX + 400, 312, 6, 8));	
		
		/* orange 1/16x16/16 */
		var info_orange1_16x16 = new System.Collections.Hashtable();
		
		OFFSETX = 0F;
		// 12-wide glyphs in 16-pixel cells starting at x = 160, inset 2 pixels, on the same row as
		// the white digits. For example, '0' starts at 162.
		info_orange1_16x16.Add('0', p.createInfo(OFFSETX + 160+ 2, 144, 12, 16));
		info_orange1_16x16.Add('1', p.createInfo(OFFSETX + 176+ 2, 144, 12, 16));
		info_orange1_16x16.Add('2', p.createInfo(OFFSETX + 192+ 2, 144, 12, 16));
		info_orange1_16x16.Add('3', p.createInfo(OFFSETX + 208+ 2, 144, 12, 16));
		info_orange1_16x16.Add('4', p.createInfo(OFFSETX + 224+ 2, 144, 12, 16));
		info_orange1_16x16.Add('5', p.createInfo(OFFSETX + 240+ 2, 144, 12, 16));
		info_orange1_16x16.Add('6', p.createInfo(OFFSETX + 256+ 2, 144, 12, 16));
		info_orange1_16x16.Add('7', p.createInfo(OFFSETX + 272+ 2, 144, 12, 16));
		info_orange1_16x16.Add('8', p.createInfo(OFFSETX + 288+ 2, 144, 12, 16));
		info_orange1_16x16.Add('9', p.createInfo(OFFSETX + 304+ 2, 144, 12, 16));
		
		OFFSETX = 0F;
		// 'X' maps to a 40x16 region at (320, 64), wider than any digit. The orange, gray, small
		// and normal tables share this region, while the other four tables have no 'X'.
		info_orange1_16x16.Add('X', p.createInfo(OFFSETX + 320, 64, 40, 16));
		
		/* gray 1/16x16/16 */
		var info_gray1_16x16 = new System.Collections.Hashtable();
		
		OFFSETX = 2F;
		// Same columns as the orange digits, on the row whose top is 168.
		info_gray1_16x16.Add('0', p.createInfo(OFFSETX + 160, 168, 12, 16));
		info_gray1_16x16.Add('1', p.createInfo(OFFSETX + 176, 168, 12, 16));
		info_gray1_16x16.Add('2', p.createInfo(OFFSETX + 192, 168, 12, 16));
		info_gray1_16x16.Add('3', p.createInfo(OFFSETX + 208, 168, 12, 16));
		info_gray1_16x16.Add('4', p.createInfo(OFFSETX + 224, 168, 12, 16));
		info_gray1_16x16.Add('5', p.createInfo(OFFSETX + 240, 168, 12, 16));
		info_gray1_16x16.Add('6', p.createInfo(OFFSETX + 256, 168, 12, 16));
		info_gray1_16x16.Add('7', p.createInfo(OFFSETX + 272, 168, 12, 16));
		info_gray1_16x16.Add('8', p.createInfo(OFFSETX + 288, 168, 12, 16));
		info_gray1_16x16.Add('9', p.createInfo(OFFSETX + 304, 168, 12, 16));
		
		OFFSETX = 0F;
		info_gray1_16x16.Add('X', p.createInfo(OFFSETX + 320, 64, 40, 16));
		
		/* white 2/12x8/8 */
		var info_white2_8x12 = new System.Collections.Hashtable();
		
		OFFSETX = 4F;
		// 8x12 glyphs use the white digit columns on the row whose top is 192.
		info_white2_8x12.Add('0', p.createInfo(OFFSETX, 192, 8, 12));
		info_white2_8x12.Add('1', p.createInfo(OFFSETX + 16, 192, 8, 12));
		info_white2_8x12.Add('2', p.createInfo(OFFSETX + 32, 192, 8, 12));
		info_white2_8x12.Add('3', p.createInfo(OFFSETX + 48, 192, 8, 12));
		info_white2_8x12.Add('4', p.createInfo(OFFSETX + 64, 192, 8, 12));
		info_white2_8x12.Add('5', p.createInfo(OFFSETX + 80, 192, 8, 12));
		info_white2_8x12.Add('6', p.createInfo(OFFSETX + 96, 192, 8, 12));
		info_white2_8x12.Add('7', p.createInfo(OFFSETX + 112, 192, 8, 12));
		info_white2_8x12.Add('8', p.createInfo(OFFSETX + 128, 192, 8, 12));
		info_white2_8x12.Add('9', p.createInfo(OFFSETX + 144, 192, 8, 12));
		
		/* small 8x16/16 */
		var info_small = new System.Collections.Hashtable();
		
		OFFSETX = 4F;
		for(int i = 0; i < 10; i++){
			// The loop gives the same rectangles as the explicit black table; for example, i = 3
			// yields '3' at left 4 + 48 = 52, top 168.
			info_small.Add((char)('0' + i), p.createInfo(OFFSETX + 16*i, 168, 8, 16));
		}
		info_small.Add('X', p.createInfo(320, 64, 40, 16));
		
		/* normal 12x16/16 */
		var info_normal = new System.Collections.Hashtable();
		
		OFFSETX = 2F;
		for(int i = 0; i < 10; i++){
			// These rectangles match the orange digits exactly; for example, i = 0 gives left 2 +
			// 160 = 162, top 144.
			info_normal.Add((char)('0' + i), p.createInfo(OFFSETX + 160 + 16*i, 144, 12, 16));
		}
		info_normal.Add('X', p.createInfo(320, 64, 40, 16));
		
		// All eight enum values are registered. An AppUIFontType value missing from dic would make
		// h null in getUVInfo.
		dic.Add(AppUIFontType.White1_8x16, info_white1_8x16);
		dic.Add(AppUIFontType.Black1_8x16, info_black1_8x16);
		dic.Add(AppUIFontType.Black2_8x8, info_black2_8x8);
		dic.Add(AppUIFontType.Orange1_16x16, info_orange1_16x16);
		dic.Add(AppUIFontType.Gray1_16x16, info_gray1_16x16);
		dic.Add(AppUIFontType.White2_8x12, info_white2_8x12);
		dic.Add(AppUIFontType.Small, info_small);
		dic.Add(AppUIFontType.Normal, info_normal);
	}
	
	protected override ImageFontCharInfo getUVInfo (char c){
		var h = dic[this.FontType] as System.Collections.Hashtable;
		// Characters outside the table, such as spaces or letters other than 'X', fall back to the
		// empty glyph instead of throwing.
		if(!h.ContainsKey(c)){
			return emptyImageFontCharInfo;
		}else{
			return h[c] as ImageFontTexturePlane.ImageFontCharInfo;
		}
	}
	
}
