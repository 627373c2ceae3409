/// <summary>
/// The player's hit points are read through getHp.
/// </summary>
public interface IPlayerState {
	int getHp();
}
