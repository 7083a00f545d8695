/*
 * Draws a row of StarAmount stars by cropping the source to 20 pixels per star, with StarType
 * choosing the row, then shifts the mesh right.
 */
using UnityEngine;

public class AppUIStarAlphaPlane : SimpleAlphaTextureAPlane {

	public AppUIStarPlane.AppStarType StarType;
	public int StarAmount = 0;
	
	protected override void buildCore ()
	{
		switch(this.StarType){
			case AppUIStarPlane.AppStarType.OrangeStar:
				this.SourceImageTop = 0;
				break;
			case AppUIStarPlane.AppStarType.BlueStar:
				this.SourceImageTop = 16;
				break;
		}
		
		if(this.StarAmount < 0){
			this.SourceImageWidth = 0;
		}else{
			this.SourceImageWidth = this.StarAmount*20;
		}
		
		base.buildCore();
	}
	
	protected override void setVerticesAndTrianglesToMesh ()
	{
		base.setVerticesAndTrianglesToMesh ();
		
		var v = this.currentMesh.vertices;
		
		if(this.StarAmount <= 0){
			return;
		}
		
		for(int i = 0; i < v.Length; i++){
			// For 3 stars the width is 60 and every vertex moves 20 right. One star gets no shift,
			// and zero or fewer skips this step.
			v[i].x += (this.StarAmount-1)*10;	
		}
		
		this.currentMesh.vertices = v;
		
	}
}
