/*
 * Global tunable timing values, shared as static fields.
 */
using UnityEngine;

public static class AppConfig {
	
	/// PROPERTIES ///
	public static float HarapekoJikanRatio = 1F;
	public static float HuntingJikanRatio = 1F;
	
	public static int DialogAnimationFrames = 6;
	public static float DialogAnimationFramesInv = 1F/DialogAnimationFrames;
	
	public static long HarapekoUnitSec{
		get{
			// 480 seconds scaled by the ratio and rounded; a ratio of 0.5 gives 240, and a result
			// of 0 is raised to 1.
			var sec = System.Convert.ToInt64(480F * AppConfig.HarapekoJikanRatio);
			if( sec == 0L ){
				sec = 1;
			}
			return sec;
		}
	}	
}
