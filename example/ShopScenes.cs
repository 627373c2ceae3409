// The shop scenes as their scene files would hold them. Shared by the example and the tests.
using UnityEngine;
using UnityHost;
using static MapScene;

public static class ShopScenes
{
	// Builds the scene if it is one of the shops'.
	public static bool Build(string scene)
	{
		return false;
	}
}
