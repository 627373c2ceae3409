using UnityEngine;

// The scene's story side a zombie reports to (StoryController in a story, EndlessSniperController in endless).
public interface IStoryController {
	GameObject currentStoryGameObject { get; }
	bool isOver { get; }
	void addHeadShot(int gold);
	float goldRate();
}
