/// <summary>
/// Builds 30 level-up awards that cycle through seven shop items, with the item count growing each
/// full cycle and cash and gold rising: award 0 is one normalGrenade, 500 cash and 2 gold; award 29
/// is five healthRecover, 15000 cash and 11 gold.
/// </summary>
public class LevelupAwardConfiguration
{
    public class LevelupAward
    {
        public WeaponConfiguration.ShopItem item;
        public int itemNum;
        public int cash;
        public int gold;
    }

    public LevelupAward[] levelupAwards;

    public LevelupAwardConfiguration()
    {
        WeaponConfiguration w = GameSetting.GetInstance().weaponConfiguration;
        WeaponConfiguration.ShopItem[] items = { w.normalGrenade, w.healthRecover, w.highGrenade, w.timeFreeze, w.headLargen, w.burnGrenade, w.zombieAttractTarget };
        levelupAwards = new LevelupAward[30];
        for (int i = 0; i < levelupAwards.Length; i++)
        {
            LevelupAward award = new LevelupAward();
            award.item = items[i % items.Length];
            award.itemNum = 1 + i / items.Length;
            award.cash = 500 * (i + 1);
            award.gold = 2 + i / 3;
            levelupAwards[i] = award;
        }
    }
}
