/// <summary>
/// Holds the player's inventory as an array of PackItem entries, each pairing an item id with a
/// quantity and a level.
/// </summary>
public class UserPack
{
    public class PackItem
    {
        //武器id
        public string id;
        //武器数量
        public int num;
        //武器等级
        public int level;

        public PackItem()
        { 
        }

        public PackItem(string id, int num, int level)
        {
            this.id = id;
            this.num = num;
            this.level = level;
        }
    }

    public PackItem[] pack;
}
