// Stand-in for the SpriteStudio player plug-in (SsSprite, SsAnimation) with the members the game
// calls: nothing is drawn; a played animation advances one frame an update and, at its end, counts
// a play and calls AnimationFinished once PlayCount plays are done (PlayCount 0 loops for ever).
using UnityEngine;

public class SsAnimation : Object {
	/// <summary>The number of frames of the animation.</summary>
	public int FrameCount = 10;
}

public class SsSprite : MonoBehaviour {
	public delegate void AnimationCallback(SsSprite sprite);

	SsAnimation animation;
	bool playing;
	int playedCount;
	public int PlayCount;
	public int AnimFrame;
	public bool _uvChanged;
	public AnimationCallback AnimationFinished;

	public SsAnimation Animation {
		get { return animation; }
		set {
			animation = value;
			AnimFrame = 0;
			playedCount = 0;
		}
	}

	public void Play() { playing = true; }

	public void Pause() { playing = false; }

	void Update() {
		if (!playing || animation == null) return;
		AnimFrame++;
		if (AnimFrame < animation.FrameCount) return;
		playedCount++;
		if (PlayCount > 0 && playedCount >= PlayCount) {
			AnimFrame = animation.FrameCount - 1;
			playing = false;
			if (AnimationFinished != null) AnimationFinished(this);
		} else {
			AnimFrame = 0;
		}
	}
}
