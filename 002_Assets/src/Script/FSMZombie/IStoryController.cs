/*
 * Running story's object, end state, headshot reporting and cash multiplier, as StoryController
 * provides them.
 */
using UnityEngine;

public interface IStoryController {
	GameObject currentStoryGameObject { get; }
	bool isOver { get; }
	void addHeadShot(int gold);
	float goldRate();
}
