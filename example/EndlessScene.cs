// The endless sniper scenes as their scene files would hold them. Shared by the example and the tests.
using UnityEngine;
using UnityHost;
using static MapScene;

public static class EndlessScene
{
	public static bool Build(string scene)
	{
		return false;
	}

	// The map's endless panel.
	public static void MapPanel(GameEntry e, Transform map)
	{
		e.endlessSniperMissionGameObject = Host.Prefab("EndlessSniperMission");
		e.endlessSniperMissionGameObject.transform.localPosition = new Vector3(0, -230, 0);
	}
}
