// The player's state the HUD reads (PlayerPropsManager in a story, EndlessSniperController in endless).
public interface IPlayerState {
	int getHp();
}
