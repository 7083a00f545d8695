/*
 * Renders one alpha-textured UI part whose source rectangle is copied from the shared
 * AppUIPlane.info table, keyed by Parts; buildCore and reset both run through ApplyCore.
 */
using UnityEngine;
using System.Collections;

public class AppUIAlphaPlane : SimpleAlphaTextureAPlane {
	
	public AppUIPlane.AppUIName Parts = AppUIPlane.AppUIName.None;
	
	private static readonly System.Collections.Hashtable info = AppUIPlane.info;	
	
	public void ApplyCore(){
		
		// Size stays unlocked only while the rectangle is copied and the base mesh is rebuilt, and
		// is then locked again.
		this.IsSizeLocked = false;
		var t = info[Parts] as AppUIPlane.TextureInfo;
		this.SourceImageTop = t.top;
		this.SourceImageLeft = t.left;
		this.SourceImageWidth = t.width;
		this.SourceImageHeight = t.height;
		
		base.buildCore();
		this.IsSizeLocked = true;
	}
	
	protected override void reset (){
		this.ApplyCore();
		base.reset ();
	}
	
	protected override void OnBeforeAwake(){
		base.OnBeforeAwake();
		
		this.CutMarginRight = 0;
	}
	
	protected override void buildCore ()
	{
		this.ApplyCore();
	}
}
