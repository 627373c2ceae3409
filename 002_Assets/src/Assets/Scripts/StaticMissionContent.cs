/// <summary>
/// Builds 145 missions: two killAll tutorials, then 143 that cycle through the ten types, with
/// difficulty rising from 1 to 5 and hp and attack rates growing with each mission.
/// </summary>
public class StaticMissionContent
{
	public class Mission
	{
		public string type;
		public int difficulty;
		public string scen;
		public string missionName;
		public float hp_rate;
		public float attack_Rate;
	}

	static string[] types = { "killAll", "killAll", "protect", "killAll", "timeLimit", "killAll", "protect", "killAll", "timeLimit", "boss" };

	public Mission[] missions;

	public StaticMissionContent(GameSetting setting)
	{
		missions = new Mission[145];
		for (int i = 0; i < missions.Length; i++)
		{
			int n = i < 2 ? 0 : i - 2;
			Mission mission = new Mission();
			mission.type = i < 2 ? "killAll" : types[n % types.Length];
			// Integer steps: n from 0 to 28 gives 1, n 29 gives 2, n 142 gives 5.
			mission.difficulty = 1 + n * 5 / 143;
			mission.scen = "street";
			mission.missionName = i < 2 ? "Tutorial " + (i + 1) : mission.type + " " + (n + 1);
			mission.hp_rate = 1 + n * 0.02f;
			mission.attack_Rate = 1 + n * 0.01f;
			missions[i] = mission;
		}
	}
}
