/*
 * Joins one weapon's configuration with the player's owned level, which is read from the pack
 * items in GameSetting. A level of -1 means the weapon is not owned. Current stats read the
 * property row at the level, with -1 clamped to row 0. Next-level values read the following row,
 * capped at the last one, and the max* values read the last row. buy pays nextLevelResource,
 * writes the new level into the pack, reads it back and saves. restAmmo reads and writes that same
 * pack item's count.
 */
using UnityEngine;


public class UserWeapon {

    /*配置管理数据表*/
    private GameSetting setting;

    //武器数据
    public WeaponConfiguration.Weapon weapon;

    /// <summary>
    /// This is -1 when the pack has no item for this id, otherwise that item's level. It is
    /// refreshed by the constructor and by buy.
    /// </summary>
    public int level;

    public UserWeapon(GameSetting setting) {
        level = getWeaponLevel(weapon.id);
    }

    /// <summary>
    /// weapon and setting must be assigned before getWeaponLevel runs, because it reads setting's
    /// pack.
    /// </summary>
    public UserWeapon(WeaponConfiguration.Weapon weapon, GameSetting setting)
    {
        this.weapon = weapon;
        this.setting = setting;
        level = getWeaponLevel(weapon.id);
    }

    //取得武器描述
    public string description
    {
        get{
            return weapon.description;
        }
    }

    //最高等级
    public int maxLevel
    {
        get
        {
            // This is the last row index: with four property rows it is 3.
            return weapon.property.Length -1;
        }
    }

    //获取武器ID
    public string id {
        get
        {
            return weapon.id;
        }
    }

    //获取武器名称
    public string name
    {
        get
        {
            return weapon.name;
        }
    }

    //武器名
    public string showName {
        get {
            return weapon.showName;
        }
    }

    //获取武器伤害
    public int damage{
        get {
            // An unowned weapon (level -1) shows its level-0 stats.
            return weapon.property[fixedLevelToIndex()].damage;
        }
    }

    //获取武器射击时间
    public float fireRate{
        get {
            return (float)weapon.property[fixedLevelToIndex()].fireRate;
        }
    }

    //获取武器换弹时间
    public float reloadRate{
        get {
            return (float)weapon.property[fixedLevelToIndex()].reloadRate;
        }
    }

    //获取武器子弹数
    public int ammo{
        get {
            return weapon.property[fixedLevelToIndex()].ammo;
        }
    }

    //获取武器水平散射参数
    public float acc{
        get {
            return (float)weapon.property[fixedLevelToIndex()].acc;
        }
    }

    //获取伤害显示相对长度
    public int Rdamage{
        get	{
            return (int)weapon.property[fixedLevelToIndex()].Rdamage;
        }
    }

    //获取水平散射显示相对长度
    public float Racc{
        get	{
            return (float)weapon.property[fixedLevelToIndex()].Racc;
        }
    }

    //获取射击频率显示相对长度
    public float RfireRate{
        get	{
            return (float)weapon.property[fixedLevelToIndex()].RfireRate;
        }
    }

    //获取换弹时间显示相对长度
    public float RreloadRate{
        get	{
            return (float)weapon.property[fixedLevelToIndex()].RreloadRate;
        }
    }

    //获取备弹显示相对长度
    public float Rammo{
        get	{
            return (float)weapon.property[fixedLevelToIndex()].Rammo;
        }
    }

    //获取下一级武器伤害显示相对长度
    public int NextLevelRdamage {
        get {
            return (int)weapon.property[nextLevel()].Rdamage;
        }
    }

    //获取下一级武器伤害
    public int NextLevelDamage
    {
        get
        {
            return weapon.property[nextLevel()].damage;
        }
    }

    //获取下一级武器水平散射显示相对长度
    public float NextLevelRacc {
        get {
            return (float)weapon.property[nextLevel()].Racc;
        }
    }

    //获取下一级武器射击频率显示相对长度
    public float NextLevelRfireRate {
        get {
            return (float)weapon.property[nextLevel()].RfireRate;
        }
    }

    //获取下一级武器换弹时间显示相对长度
    public float NextLevelRreloadRate {
        get {
            return (float)weapon.property[nextLevel()].RreloadRate;
        }
    }

    //获取下一级武器备弹显示相对长度
    public float NextLevelRammo {
        get {
            return (float)weapon.property[nextLevel()].Rammo;
        }
    }

    //获取武器伤害显示最大长度
    public float maxRdamage{
        get {
            // A zero or negative top-row value is returned as 1.
            float tmp = (float)weapon.property[maxLevel].Rdamage;
            return tmp > 0? tmp : 1;
        }
    }

    //获取武器水平散射显示最大长度
    public float maxRacc {
        get {
            float tmp = (float)weapon.property[maxLevel].Racc;
            return tmp > 0? tmp : 1;
        }
    }

    //获取武器射击频率最大长度
    public float maxRfireRate {
        get {
            float tmp = (float)weapon.property[maxLevel].RfireRate;
            return tmp > 0 ? tmp : 1;
        }
    }

    public float minfireRate
    {
        get
        {
            // This reads the raw fireRate of row 0, not a display length.
            return (float)weapon.property[0].fireRate;
        }
    }

    //获取武器换弹时间显示最大长度
    public float maxRreloadRate {
        get {
            float tmp = (float)weapon.property[maxLevel].RreloadRate;
            return tmp > 0 ? tmp : 1;
        }
    }

    //获取武器备弹显示最大长度
    public float maxRammo {
        get {
            float tmp = (float)weapon.property[maxLevel].Rammo;
            return tmp > 0 ? tmp : 1;
        }
    }

    private int nextLevel() {
        // For example, with four rows: level -1 gives 0, level 1 gives 2, and level 3 stays at 3.
        if (level < 0) {
            return 0;
        }
        else if ((level + 1) >= weapon.property.Length) {
            return (weapon.property.Length -1);
        }

        return (level + 1);
    }

    //下一级需要的资源
    public Resource nextLevelResource {
        get {
            // For an owned weapon below the top level, this is the cost of the next row. Otherwise
            // it falls back to row 0: its unlock cost while locked, and its normal cost when
            // unlocked. An owned top-level weapon also gets the row-0 resource here.
            if (level >= 0 && level + 1 <weapon.property.Length && hasWeapon()) {
                return weapon.property[level + 1].resource;
            }
            else 
            {
                if (!isLocked) {
                    return weapon.property[0].resource;
                } else {
                    return weapon.property[0].unLockResource;
                }
            }
        }
    }

    //是否解锁
    public bool isLocked {
        get {
            // Owning the weapon unlocks it even below the player level set in row 0.
            if (hasWeapon() || setting.playerConfiguration.GetLevel() >= weapon.property[0].unlockLevel) {
                return false;
            }

            return true;
        }
    }

    public int unlockLevel {
        get {
            return weapon.property[0].unlockLevel;
        }
    }

    //得到武器
    public bool hasWeapon() {
        if (level >= 0) {
            return true;
        }

        return false;
    }

    //武器是否最高等级
    public bool isTopLevel {
        get {
            // For example, with four rows, level 3 or higher counts as top level.
            if (level >=  weapon.property.Length -1)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
    }
    
    //武器特性
    public string feature {
    	get {
    		// A feature text of four characters or fewer is treated as absent and returns null.
    		if (weapon.feature == null || weapon.feature.Length <= 4) {
    			return null;
    		}
    		
    		return weapon.feature;
    	}
    }

    //购买具体等级，暂时作为锁的控制
    public bool buy() {
        // At top level nothing is spent and false is returned.
        if (isTopLevel) {
            return false;   
        } else {
            // Uses Resource's >= and -= operators against the player's stock. If the player cannot
            // afford it, nothing changes and false is returned.
            if (GameSetting.GetInstance().playerConfiguration.resource >= nextLevelResource) {
                GameSetting.GetInstance().playerConfiguration.resource -= nextLevelResource;
                // An owned weapon is upgraded by one level and a daily-task record is added. An
                // unowned one is bought at level 0 after an analytics event.
                if (level >= 0) {
                    GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.UPGRADE_WEAPON);
                    //升级
                    setWeaponLevel(id, level + 1);
                } else {
                    //购买
                    ThirdPartUtil.CountlyEvent(GAEvent.ECategory.BUY_WEAPON, weapon.name, GameSetting.GetInstance().playerConfiguration.completeMissionsCount.ToString());
                    setWeaponLevel(id, 0);
                }

                // The level is read back from the pack so the in-memory level matches what was
                // stored.
                level = getWeaponLevel(weapon.id);
                GameSetting.GetInstance().save();
                return true;
            }

            return false;
        }
    }

    private void setWeaponLevel(string id, int level)
    {
        // On first purchase, a missing pack item is created with 5 clips of the current ammo value
        // and then gets the new level. Because level is still -1 at that point, ammo reads row 0:
        // with 10 rounds per clip the item starts with 50.
        if (level >= 0 && level <= weapon.property.Length) {
            UserPack.PackItem item = setting.GetPackItem(id);

            if (item == null) {
                item = new UserPack.PackItem(weapon.id, 5 * ammo, 1);
                setting.addPackItem(item);

                //电锯初始化给汽油
                if (name == "electricSaw") 
                {
                    // The electricSaw's oil starts at buyAmmoCount, which for the saw is
                    // buyClipCount.
                    setting.playerConfiguration.oil = buyAmmoCount;
                }
            }

            item.level = level;

            GameSetting.GetInstance().save();
        }
        else
        {
            Debug.Log("save level check failed");
        }

        
    }

    /// <summary>
    /// Returns -1 for a null id or when the pack has no item for it.
    /// </summary>
    private int getWeaponLevel(string id) {
        if (id != null) {
            UserPack.PackItem item = setting.GetPackItem(id);

            if (item == null) {
                return -1;
            }

            return item.level;
        }

        return -1;
    }

    private int fixedLevelToIndex() {
        if (level > 0) {
            return level;
        }
        return 0;
    }

    ////////////////////////////////GunPart////////////////////////////////////////////

    //近战武器
    public bool isMelee {
        get {
            // A negative pricePerClip marks a melee weapon.
            if (weapon.pricePerClip < 0) {
                return true;
            }

            return false;
        }
    }

    //剩余子弹数
    public int restAmmo {
        get {
            UserPack.PackItem item = setting.GetPackItem(id);

            // Returns 0 when the weapon has no pack item.
            if (item != null) {
                return item.num;
            }

            return 0;
        }
        set {
            // The setter needs an existing pack item, so it applies only to weapons already in the
            // pack.
            UserPack.PackItem item = setting.GetPackItem(id);
            item.num = value;
        }
    }

	//购买一次子弹
	public void addAmmo () {
		// Adds one purchase of ammo: 3 clips at 10 rounds adds 30.
		restAmmo += weapon.buyClipCount * ammo; 
	}

    public Resource buyAmmoResource() {

        // The second constructor argument is the total price, for example 3 clips at 20 gives 60;
        // the first argument is 0.
        Resource tmpResource = new Resource(0, weapon.buyClipCount * weapon.pricePerClip);

        return tmpResource;
    }

    //购买子弹个数，电锯特别处理
    public int buyAmmoCount {
        get {
            // The electricSaw counts clips directly; other weapons count clips times the rounds
            // per clip.
            if (name == "electricSaw") {
                return weapon.buyClipCount;
            } else {
                return weapon.buyClipCount * ammo;   
            }
            
        }
    }

}
