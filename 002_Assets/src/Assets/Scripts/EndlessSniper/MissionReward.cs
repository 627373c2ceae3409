/// <summary>
/// Plain data holding a mission's outcome, counts, rewards and a rank scale.
/// </summary>
public class MissionReward
{
	public enum Rank
	{
		S, A, B, C
	}

	public bool isSuccess;
	public int time;
	public int kills;
	public int headshots;
	public int headshotCash;
	public int exp;
	public int lostHP;
	public int wave;
	public Resource resource;
	public Resource endlessResource;
}
