/// <summary>
/// Config tables for weapons, shop items and payments. Each Weapon holds one WeaponProperty row per
/// level, indexed by level.
/// </summary>
public class WeaponConfiguration {

	//通用参数
	public class BaseCommodity {
        public int unlockLevel;
        public Resource resource;
        public Resource unLockResource;

        /// <summary>
        /// Setting cash, gold, unlockCash or unlockGold also writes the matching field of resource
        /// or unLockResource, keeping both views in step. Writing resource or unLockResource
        /// directly leaves these backing fields unchanged. The setters read resource and
        /// unLockResource, so those must be set first.
        /// </summary>
        private int _cash;
        public int cash
        {
            set
            {
               _cash = value;
               resource.cash = _cash;
            }
            get
            {
                return _cash;
            }
        }

        private int _gold;
        public int gold
        {
            set
            {
                _gold = value;
                resource.gold = _gold;
            }
            get
            {
                return _gold;
            }
        }

        private int _unlockGold;
        public int unlockGold
        {
            set
            {
                _unlockGold = value;
                unLockResource.gold = _unlockGold;
            }
            get
            {
                return _unlockGold;
            }
        }

        private int _unlockCash;
        public int unlockCash
        {
            set
            {
                _unlockCash = value;
                unLockResource.cash = _unlockCash;
            }
            get
            {
                return _unlockCash;
            }
        }

	}

    /// <summary>
    /// A shop entry with display name, atlas sprite name, description and id. Its price and unlock
    /// rule come from BaseCommodity.
    /// </summary>
    public class ShopItem : BaseCommodity {
        //武器名
        public string name;
        //图片名
        public string altasName;
        //属性
        public string description;
        //武器ID
        public string id;
    }

    //武器属性配置
    public class Weapon {

        //武器ID
        public string id;

        //武器名
        public string name;

        //显示的名称
        public string showName;

        //武器描述，现在只有近战武器有
        public string description;

        //每个弹药的价格
        public int pricePerClip;

        //武器弹药数(所有武器均有弹药，近战武器定义为负数)
        public int buyClipCount;

        //武器的特性
        public string feature;

        //武器属性参数
        public WeaponProperty[] property;
    }

    //武器等级属性
    public class WeaponProperty : BaseCommodity {

        //武器伤害
        public int damage;

        //武器射击时间
        public double fireRate;

        //武器换弹时间
        public double reloadRate;

        //武器弹夹用弹数
        public int ammo;

        //武器水平散射参数
        public double acc;

        //伤害显示长度
        public double Rdamage;

        //射击频率显示长度
        public double RfireRate;

        //换弹时间显示长度
        public double RreloadRate;

        //备弹显示长度
        public double Rammo;

        //水平散射显示长度
        public double Racc;
    }

    //防弹衣属性
    public class BulletProof : ShopItem {
       
        //防弹衣血量
        public int hp;
    }

    //手套属性
    public class Glove : ShopItem {
        
        //射击获得奖金的增加参数
        public double increaseCash;
    }

    //金色弹夹属性
    public class GoldenClip : ShopItem {

    }

    //金色子弹属性
    public class GoldenBullet : ShopItem {

    }

    //普通手雷属性
    public class NormalGrenade : ShopItem {

        //伤害
        public int damage;

        //伤害范围
        public double range;
    }

    //大型手雷属性
    public class HighGrenade : ShopItem {

        //伤害
        public int damage;

        //伤害范围
        public double range;
    }

    //炮烙
    public class BurnGrenade : ShopItem {

        //伤害
        public int damage;

        //伤害范围
        public double range;
    }

    //医疗包属性
    public class HealthRecover : ShopItem {

        //医疗包回复的血量
        public int health;
    }

    //时间暂停属性
    public class TimeFreeze : ShopItem {
        //暂停的时间
        public double duration;
    }

    //头部庞大属性
    public class HeadLargen : ShopItem {
        //头部庞大的时间
        public double duration;
    }

    //守护神道具属性
    public class ZombieAttractTarget : ShopItem
    {
        public int hp;
    }

    //付费表
    public class Payment : ShopItem {
        //付费所对应的美元价格
        public int dollar;

        //打折率(1.0 ~ 0.0 当商品没有折扣发生的时候，这个值会置0.0)
        public double cutOffRate; 

        //在支付服务器中对应的ID
        public string sku;

        //是否热卖
        public bool isHot; 

        //buff强度（客户端显示用，如2%）
        public int buffUp; 

        //Sku是否可用，如果不可用，就不显示
        public bool isAvailable;
    }


    /// <summary>
    /// One recommendation shown after a failed mission. isItem selects between recommending an item
    /// and recommending a weapon.
    /// </summary>
    public class FailRecommendItem {
         /* Json格式
        "name":"unLockZoombie",//推荐项显示的名字
        "description":"desc",//描述文字
        "isItem":true, //是推荐道具还是推荐武器
        "item":   //如果是推荐道具，显示一个道具数据类型
        {
          "id":"M200",  //武器的ID，如果不是武器道具此字段空
          ………………………………………………//武器的数据结构参考现有设计
        }
         */

        public string name;         
        public string description;   
        /// <summary>
        /// Holds the shop data of the recommended item. Its id is filled only when the item is a
        /// weapon.
        /// </summary>
        public ShopItem item;
        public bool isItem;

    }

	//武器数据
	public Weapon[] weapons;

    //防弹衣数据
    public BulletProof[] bulletProofs;

    //手套数据
    public Glove[] gloves;

    //金色弹夹
    public GoldenClip goldenClip;

    //金色子弹
    public GoldenBullet goldenBullet;

    //普通手雷
    public NormalGrenade normalGrenade;

    //大型手雷
    public HighGrenade highGrenade;

    //炮烙
    public BurnGrenade burnGrenade;

    //医疗包
    public HealthRecover healthRecover;

    //时间暂停
    public TimeFreeze timeFreeze;

    //头部膨大
    public HeadLargen headLargen;

    //僵尸仇恨值,守护神
    public ZombieAttractTarget zombieAttractTarget;  

    //付费道具表
    public Payment[] payments;

    //特价商店付费表
    public Payment[] specialOffPayments;

    //任务失败时，推荐需要解锁的 武器/道具，每次只会推荐1个
    public FailRecommendItem[] failRecommendItems;

    

    /*对表中最终存的值说明
        damage:   程序中会直接改动的，值是伤害的值
        fireRate 	:	武器的射击间隔，从表中直接赋值给程序
        reloadRate 	:	武器的换弹时间，从表中直接赋值给程序
        ammo		:	武器每次换弹的时候填入弹夹的弹药数
        cash		:	击杀僵尸相对于普通武器增加的奖金
        gold		:	击杀僵尸相对于普通武器增加的金币
        dollar		:	美元，如果程序会有对美元的处理，则是直接赋值给程序的
        ……
        Rdamage		:	伤害，会被处理为  32 * Rdamage 的长度显示
        RfireRate 	:	射速，会被处理为  32 *(maxRfireRate - RfireRate + minfireRate) 的长度显示
		RreloadRate	:	装弹时间，会被处理为 32 * (maxRreloadRate - RreloadRate) 的长度显示
        Rammo		:	备弹数，会被处理为 32 * Rammo 的长度显示
        acc		:	枪口晃动，程序中不会有处理，可以作废了直接
        Racc	:		射击时的散射，程序中不会有处理，可以作废了
    */
}
