/// <summary>
/// Per-play flags: starts with replay off and no target scene.
/// </summary>
public class GamePlayingData {
	public enum PlayingScene{
		None,
		Opening,
		Ending,
		NewEgg,
		Complete
	}
	
	public bool IsReplayMode;
	public PlayingScene TargetPlayingScene;
	
	public GamePlayingData() {
		TargetPlayingScene = PlayingScene.None;
		IsReplayMode = false;
	}
}
