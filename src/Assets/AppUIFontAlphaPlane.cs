/*
 * Digit font plane that draws with the alpha-texture shader.
 */
using UnityEngine;

public class AppUIFontAlphaPlane : AppUIFontPlane {
	
	protected override string defaultShader {
		get {
			return "Custom/AlphaTextureAShader";
		}
	}
	
}
