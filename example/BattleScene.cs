// The story battle scene "street" as its scene file would hold it. Shared by the example and the tests.
using UnityEngine;
using UnityHost;
using static MapScene;

public static class BattleScene
{
	public static bool Build(string scene)
	{
		return false;
	}

	// What the map scene holds for its tutorials ("PlayerTutorials").
	public static void MapTutorials(GameEntry e, Transform ui)
	{
	}
}
