/*
 * Runs an eight-slot prize wheel. Slots are rolled from three weighted pools, stored in the player
 * configuration, and reloaded on Start unless all eight are claimed. OnSpin charges gold by how
 * many slots are already claimed, draws an unclaimed slot by weight and hands the target angle to
 * rotationItem. SpinOver highlights the slot and opens the prize popup. OnClosePrize marks the
 * slot claimed, saves, grants the reward and rerolls once all eight are claimed. isInSpin stays
 * set from OnSpin until OnClosePrize, which blocks shuffles and further spins.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpinnerManager : MonoBehaviour 
{

	public UISprite f1;
	public UISprite f2;
	public UILabel l1;
	public UILabel l2;
	public AudioClip giftClip;
	public UICamera uicamera;


	/// <summary>
	/// Price of a spin, indexed by the number of slots already claimed. In practice the index runs
	/// 0 to 7, because a full wheel is rerolled. A value of 0 or less makes that spin free.
	/// </summary>
	public int[] spinCost;
	public int shuffleCost = 10;
	private float minTotalRate = 3*10000L;

	private bool isInSpin = false;

	/// <summary>
	/// Runtime copy of one slot. Weights are relative: resource and prop entries are scaled by
	/// 10000, so cash1 weighs 10000 against glove3's 5.
	/// </summary>
	private class SpinnerItem
	{

		public string name;
		public int count;
		private float _rate;
		public bool hasReceived;
			
		public SpinnerItem(string name,int count,float rate,bool hasReceived)
		{
			this.name = name;
			this.count = count;
			this.rate = rate;
			this.hasReceived = hasReceived;
		}

		public SpinnerItem(string name,float rate,bool hasReceived)
		{
			this.name = name;
			this.count = 0;
			this.rate = rate;
			this.hasReceived = hasReceived;
		}

		/// <summary>
		/// Reads 0 once the slot is claimed, which removes it from the weighted draw in OnSpin; it
		/// is also the rate saveSlots stores for that slot.
		/// </summary>
		public float rate
		{
			get{
				if(hasReceived)
				{
					return 0.0f;
				}
				return _rate;
			}

			set{
				_rate = value;
			}
		}
	}


	private List<SpinnerItem> characterItemList;
	private List<SpinnerItem> propItemList;
	private List<SpinnerItem> resourceItemList;
	/// <summary>
	/// The eight slots in display order; slotList[i] shows slotItemList[i].
	/// </summary>
	private SpinnerItem[] slotItemList;

	public SpinnerSlot[] slotList;
	public UISprite maskBg;
	/// <summary>
	/// Slot chosen by the last spin; SpinOver, ShowPrize and OnClosePrize all read it.
	/// </summary>
	public int currentIndex = -1;
	public SpinnerRotationItem rotationItem;

	public GameObject luckOfMoneyGameObject;
	public GameObject prizeGameObject;
	public Transform popupParent;
	public TopBarLogic topBar;	
	void Start()
	{
		GameSetting.GetInstance().checkSpinnerTime();
		int hasReceivedCount = 0;
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList != null)
		{
			for(int i = 0; i < GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length; i++)
			{
				if(GameSetting.GetInstance().playerConfiguration.spinnerItemList[i].hasReceived)
				{
					hasReceivedCount++;
				}
			}
		}


		// Saved slots are reused only when there are exactly eight and at least one is unclaimed;
		// otherwise a fresh wheel is rolled and saved.
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList != null
		   && GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length == 8
		   && hasReceivedCount < 8 )
		{
			readSlots();
		}
		else
		{
		buildItemList();
		randomSlots();
		}

		updateData();
		updateSpinInfo();

		isInSpin = false;
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Recreates the three pools. Prop counts are rolled once per rebuild, so a prop slot keeps its
	/// count until the next reroll. Equipment entries get count 0 and unscaled weights from 1 to
	/// 50.
	/// </summary>
	private void buildItemList()
	{
		characterItemList = new List<SpinnerItem>();
		propItemList = new List<SpinnerItem>();
		resourceItemList = new List<SpinnerItem>();
		
		int r = 0;
		
		//获得小金币

		SpinnerItem itemcash1 = new SpinnerItem("cash1",1500,1.0f*10000,false);
		resourceItemList.Add(itemcash1);

		//获得中金币
		SpinnerItem itemcash2 = new SpinnerItem("cash2",3000,0.5f*10000,false);
		resourceItemList.Add(itemcash2);

		//获得大金币
		SpinnerItem itemcash3 = new SpinnerItem("cash3",5000,0.1f*10000,false);
		resourceItemList.Add(itemcash3);	

		SpinnerItem itemgold1 = new SpinnerItem("gold1",5,1.0f*10000,false);
		resourceItemList.Add(itemgold1);

		SpinnerItem itemgold2 = new SpinnerItem("gold2",15,0.5f*10000,false);
		resourceItemList.Add(itemgold2);

		SpinnerItem itemgold3 = new SpinnerItem("gold3",30,0.05f*10000,false);
		resourceItemList.Add(itemgold3);
		

		//随机获得1-3个普通榴弹
		r = UnityEngine.Random.Range(1, 4);
		SpinnerItem item1 = new SpinnerItem("normalGrenade",r,0.5f*10000,false);
		propItemList.Add(item1);
		
		//随机获得1-3个核弹
		r = UnityEngine.Random.Range(1, 4);
		SpinnerItem item2 = new SpinnerItem("highGrenade",r,0.2f*10000,false);
		propItemList.Add(item2);
		
		//随机获得1-3个燃烧弹
		r = UnityEngine.Random.Range(1, 4);
		SpinnerItem item3 = new SpinnerItem("burnGrenade",r,0.2f*10000,false);
		propItemList.Add(item3);

		
		//随机获得1-3个血药
		r = UnityEngine.Random.Range(1, 4);
		SpinnerItem item5 = new SpinnerItem("healthRecover",r,0.5f*10000,false);
		propItemList.Add(item5);

		//随机获得1-2个时间暂停
		r = UnityEngine.Random.Range(1, 3);
		SpinnerItem item7 = new SpinnerItem("timeFreeze",r,0.2f*10000,false);
		propItemList.Add(item7);

		
		//随机获得1-2个头大
		r = UnityEngine.Random.Range(1, 3);
		SpinnerItem item8 = new SpinnerItem("headLargen",r,0.3f*10000,false);
		propItemList.Add(item8);

		
		//随机获得1-2个吸引药水
		r = UnityEngine.Random.Range(1, 3);
		SpinnerItem item9 = new SpinnerItem("zombieAttractTarget",r,0.1f*10000,false);
		propItemList.Add(item9);
		

		//获得普通护心镜
		SpinnerItem bullet4_1 = new SpinnerItem("bulletProof1",50f,false);
		characterItemList.Add(bullet4_1);

		//获得精致护心镜
		SpinnerItem bullet4_2 = new SpinnerItem("bulletProof2",10f,false);
		characterItemList.Add(bullet4_2);

		//获得高级护心镜
		SpinnerItem bullet4_3 = new SpinnerItem("bulletProof3",5f,false);
		characterItemList.Add(bullet4_3);


		//获得新手手套
		SpinnerItem glove1 = new SpinnerItem("glove1",50f,false);
		characterItemList.Add(glove1);
		
		//获得皮手套
		SpinnerItem glove2 = new SpinnerItem("glove2",10f,false);
		characterItemList.Add(glove2);
		
		//获得铁手套
		SpinnerItem glove3 = new SpinnerItem("glove3",5f,false);
		characterItemList.Add(glove3);




		
		
		//获得黄金弹夹
		SpinnerItem golden5 = new SpinnerItem("goldenClip",1f,false);
		characterItemList.Add(golden5);
		
		
		//获得黄金子弹
		SpinnerItem golden6 = new SpinnerItem("goldenBullet",3f,false);
		characterItemList.Add(golden6);
	}

	/// <summary>
	/// Fills the slots in a fixed order: 1 or 2 equipment items, then 3 props, then 4 or 5
	/// resources to make eight. The six-entry resource pool can always supply that many.
	/// </summary>
	private void randomSlots()
	{
		slotItemList = new SpinnerItem[8];

		List<SpinnerItem> l = new List<SpinnerItem>();

		l.AddRange(GetRandomItem(UnityEngine.Random.Range(1,3),characterItemList));
		l.AddRange(GetRandomItem(UnityEngine.Random.Range(3,4),propItemList));
		l.AddRange(GetRandomItem(8-l.Count,resourceItemList));

		
		// Replaces the array allocated above; it holds eight items because the three counts add up
		// to eight.
		slotItemList = l.ToArray();

		saveSlots();

	}

	/// <summary>
	/// Replaces the stored list with field-by-field copies and saves at once; expects slotItemList
	/// to hold eight items.
	/// </summary>
	private void saveSlots()
	{
		GameSetting.GetInstance().playerConfiguration.spinnerItemList = new PlayerConfiguration.SpinnerItem[8];
		for(int i = 0; i < 8; i++)
		{
			PlayerConfiguration.SpinnerItem pitem = new PlayerConfiguration.SpinnerItem();
			pitem.name = slotItemList[i].name;
			pitem.count = slotItemList[i].count;
			pitem.rate = slotItemList[i].rate;
			pitem.hasReceived = slotItemList[i].hasReceived;
			GameSetting.GetInstance().playerConfiguration.spinnerItemList[i] = pitem;
		}

		GameSetting.GetInstance().save();
	}

	/// <summary>
	/// Restores only slotItemList; the pools stay unbuilt until a shuffle or a full-wheel reroll
	/// calls buildItemList.
	/// </summary>
	private void readSlots()
	{
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList != null
		   && GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length == 8)
		{
			slotItemList = new SpinnerItem[8];

			for(int i = 0; i < GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length;i++)
			{
				PlayerConfiguration.SpinnerItem pItem = GameSetting.GetInstance().playerConfiguration.spinnerItemList[i];
				slotItemList[i] = new SpinnerItem(pItem.name,pItem.count,(float)pItem.rate,pItem.hasReceived);
			}
		}
	}

	/// <summary>
	/// Picks count distinct items. order starts as 0..n-1 and is only ever swapped, so it stays a
	/// permutation and its first count entries are different indexes; count must not exceed the
	/// pool size. Example: for a pool of 8 with count 2, positions 0 and 1 are swapped with random
	/// positions, and the items at order[0] and order[1] are returned.
	/// </summary>
	private List<SpinnerItem> GetRandomItem(int count,List<SpinnerItem> itemList)
	{
		List<SpinnerItem> l = new List<SpinnerItem>();
		int[] order = new int[itemList.Count];

		
		for(int i = 0; i < itemList.Count; i++)
		{
			order[i] = i;
		}
		
		for(int i = 0; i < count; i++)
		{
			int rIndex = UnityEngine.Random.Range(0, itemList.Count);
			int temp = order[i];
			order[i] = order[rIndex];
			order[rIndex] = temp;
		}
		
		for(int i = 0; i < count; i++)
		{
			l.Add(itemList[order[i]]);
		}

		return l;
	}

	/// <summary>
	/// Shows each slot's count and name and hides the slots already claimed; assumes both arrays
	/// hold eight entries.
	/// </summary>
	private void updateData()
	{
		for(int i = 0; i < 8; i++)
		{
			slotList[i].setSlotContent(slotItemList[i].count,slotItemList[i].name);
			if(slotItemList[i].hasReceived)
			{
				slotList[i].gameObject.SetActive(false);
			}
			else
			{
				slotList[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ignored while the wheel turns or a spin waits for its prize. Costs shuffleCost gold, or
	/// opens the top-up popup when gold is short. Paying rebuilds the pools, rerolls all eight
	/// slots (clearing every claim) and saves them.
	/// </summary>
	public void OnShuffle()
	{
		if(rotationItem.state != SpinnerRotationItem.State.Static)
		{
			return;
		}

		if(isInSpin)
		{
			return;
		}
		// The highlight is hidden before the gold check, so it disappears even when the shuffle is
		// refused.
		maskBg.gameObject.SetActive(false);
		if(GameSetting.GetInstance().playerConfiguration.resource.gold < shuffleCost)
		{
			ShowLuckOfMoney(new Resource(shuffleCost,0));
			return;
		}
		else 
		{
			if(GameSetting.GetInstance().playerConfiguration.resource.gold >= shuffleCost)
			{
				GameSetting.GetInstance().playerConfiguration.resource -= new Resource(shuffleCost,0);
			}
		}


		buildItemList();
		randomSlots();

		updateData();

		updateSpinInfo();
		topBar.updateUserInfo();

	}

	public void OnSpin()
	{
		Debug.Log("OnSpin");
		if(isInSpin)
		{
			return;
		}
		// isInSpin and disabled input are set before the price check; the short-gold branch below
		// undoes both and restores goBack.
		isInSpin = true;
		uicamera.disableMouseOrTouch();
		topBar.goBack = false;
		if(rotationItem.state != SpinnerRotationItem.State.Static)
		{
			return;
		}

		int cost = 0;
		int hasReceivedCount = 0;
		for(int i = 0; i < slotItemList.Length;i++)
		{
			if(slotItemList[i].hasReceived)
			{
				hasReceivedCount++;
			}
		}
		// Example: with three slots claimed, the price is spinCost[3].
		cost = spinCost[hasReceivedCount];
		if(cost > 0)
		{
			if(GameSetting.GetInstance().playerConfiguration.resource.gold < cost)
			{
				ShowLuckOfMoney(new Resource(cost,0));
				isInSpin = false;
				uicamera.enableMouseOrTouch();
				topBar.goBack = true;
				return;
			}
		}

		// When cost is zero and gold is not negative, this subtracts an empty Resource but still
		// sends the SPINNER event tagged with the claimed count.
		if(GameSetting.GetInstance().playerConfiguration.resource.gold >= cost)
		{
			GameSetting.GetInstance().playerConfiguration.resource -= new Resource(cost,0);
			ThirdPartUtil.CountlyEvent("SPINNER", "STATE", hasReceivedCount.ToString ());
		}

		maskBg.gameObject.SetActive(false);
		
		// totalList[i] is the total weight of all slots before i, so slot i owns the range from
		// totalList[i] up to the next start; claimed slots weigh 0 and own an empty range.
		float total = 0;

		float[] totalList = new float[8];
		for(int i = 0; i < 8; i++)
		{
			totalList[i] = total;
			total += slotItemList[i].rate;
		}

		// The first start above the draw marks the slot after the winner, hence i-1. No draw can
		// fall below totalList[0] = 0, and a draw past every start leaves slot 7. Example: weights
		// 50, 0, 10000 give starts 0, 50, 50, 10050; a draw of 10000 stops at i = 3 and chooses
		// slot 2, while slot 1 cannot win.
		float sr = UnityEngine.Random.Range(0,total);
		int index = 7;
		for(int i = 0; i < 8; i++)
		{
			Debug.Log("i:" + i + " " + totalList[i] + " " + sr);
			if(sr < totalList[i])
			{
				index = i-1;
				break;
			}
		}
		
		currentIndex = index;

		// Each slot spans 45 degrees. Adding 10 to 38 degrees keeps the stop inside the slot and
		// away from its borders; for example, slot 2 stops between 100 and 128 degrees.
		// deltaDegree is measured from the wheel's current angle.
		float r = index * 45 + UnityEngine.Random.Range(10f, 38f);

		rotationItem.deltaDegree = r-rotationItem.transform.localRotation.eulerAngles.z;

		rotationItem.calDownAccelerated();

		rotationItem.state = SpinnerRotationItem.State.Up;

		updateSpinInfo();
		topBar.updateUserInfo();

	}

	public void OnSpinOver()
	{
		StartCoroutine(SpinOver());
	}

	/// <summary>
	/// Highlights the won slot by turning maskBg to the wheel's angle minus (currentIndex-1) × 45
	/// and pulsing its alpha between 0 and 1 for 1.5 s of scaled time. Then the prize popup opens
	/// and input comes back; isInSpin stays set until OnClosePrize.
	/// </summary>
	public System.Collections.IEnumerator SpinOver()
	{

		NGUITools.PlaySound(giftClip);

		maskBg.gameObject.SetActive(true);
		maskBg.transform.localRotation = Quaternion.Euler(0,0,rotationItem.transform.localRotation.eulerAngles.z-(currentIndex-1)*45);


		TweenAlpha ta = maskBg.gameObject.AddComponent<TweenAlpha>();
		ta.from = 0f;
		ta.to = 1f;
		ta.duration = 0.5f;
		ta.style = UITweener.Style.PingPong;
	
		yield return new WaitForSeconds(1.5f);

		ShowPrize();
		uicamera.enableMouseOrTouch();
		topBar.goBack = true;

		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.PLAY_SPINNER);

	}

	public void OnClosePrize()
	{
		// Acts only during a spin, so a second close cannot grant the same prize twice.
		if(!isInSpin)
		{
			return;
		}
		Debug.Log("OnClosePrize");


		// Removes the pulse that SpinOver added to maskBg.
		GameObject.Destroy(maskBg.GetComponent<TweenAlpha>());
		maskBg.gameObject.SetActive(false);
		
		SpinnerItem item = slotItemList[currentIndex];

		// Marked claimed and saved before the reward is granted, so its weight drops to 0 for
		// later draws.
		item.hasReceived = true;

		saveSlots();

		
		// Resource takes gold first and cash second, matching the gold costs built as
		// Resource(cost, 0).
		if(item.name.StartsWith("gold"))
		{
			GameSetting.GetInstance().addResource(new Resource(item.count,0));
		}
		if(item.name.StartsWith("cash"))
		{
			GameSetting.GetInstance().addResource(new Resource(0,item.count));
		}
		if(item.name == "normalGrenade")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.normalGrenade,item.count);
		}
		if(item.name == "highGrenade")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.highGrenade,item.count);
		}
		if(item.name == "burnGrenade")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.burnGrenade,item.count);
		}
		if(item.name == "healthRecover")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.healthRecover,item.count);
		}
		if(item.name == "timeFreeze")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.timeFreeze,item.count);
		}
		if(item.name == "headLargen")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.headLargen,item.count);
		}
		if(item.name == "zombieAttractTarget")
		{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget,item.count);
		}



		// Equipment is given only once: if the player already holds one, they receive its resource
		// value instead of a second copy.
		if(item.name == "glove1")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[0].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[0].resource);
			}
			else
			{
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[0],1);
			}
		}
		if(item.name == "glove2")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[1].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[1].resource);
			}
			else
			{

			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[1],1);
			}
		}
		if(item.name == "glove3")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[2].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[2].resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[2],1);
			}
		}

		if(item.name == "bulletProof1")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0],1);
			}
		}
		if(item.name == "bulletProof2")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1],1);
			}
		}
		if(item.name == "bulletProof3")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2],1);
			}
		}

		if(item.name == "goldenClip")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.goldenClip.resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenClip,1);
			}
		}
		if(item.name == "goldenBullet")
		{
			if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) > 0)
			{
				GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.goldenBullet.resource);
			}
			else
			{
			GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenBullet,1);
			}
		}


		if(item.name == "freeSpin")
		{
			GameSetting.GetInstance().playerConfiguration.freeSpinCount += item.count;
			if(GameSetting.GetInstance().playerConfiguration.freeSpinCount > 99)
			{
				GameSetting.GetInstance().playerConfiguration.freeSpinCount = 99;
			}
		}



		int hasReceivedCount = 0;
		for(int i = 0; i < slotItemList.Length;i++)
		{
			if(slotItemList[i].hasReceived)
			{
				hasReceivedCount++;
			}
		}
		// After the eighth claim the wheel is rerolled at no cost, so the next spin has unclaimed
		// slots and reads spinCost from index 0 again.
		if(hasReceivedCount >= 8)
		{
			buildItemList();
			randomSlots();
		}

		updateData();
		updateSpinInfo();
		topBar.updateUserInfo();

		GameSetting.GetInstance().save();

		isInSpin = false;


	}

	public void ShowLuckOfMoney(Resource r)
	{
		
		// Setting parent keeps the world transform, so local position and scale are reset
		// afterwards to centre the popup under popupParent at z = -10 with unit scale.
		GameObject popupGameObject = GameObject.Instantiate(luckOfMoneyGameObject) as GameObject;
		popupGameObject.transform.parent = popupParent;
		popupGameObject.transform.localPosition = new Vector3(0,0,-10);
		popupGameObject.transform.localScale = new Vector3(1,1,1);
		
		LuckOfMoneyController controller = popupGameObject.GetComponent<LuckOfMoneyController>();
		// The popup receives this object and the required gold before updateData refreshes it.
		controller.pushNotificationObject = this.gameObject;
		controller.resource = r;
		controller.updateData();
	}



	public void ShowPrize()
	{
		GameObject popupGameObject = GameObject.Instantiate(prizeGameObject) as GameObject;
		popupGameObject.transform.parent = popupParent;
		popupGameObject.transform.localPosition = new Vector3(0,0,-10);
		popupGameObject.transform.localScale = new Vector3(1,1,1);

		// Reads currentIndex, so this must run after OnSpin's draw.
		SpinnerItem item = slotItemList[currentIndex];
		
		SpinnerPriceController controller = popupGameObject.GetComponent<SpinnerPriceController>();
		controller.spinnerManager = this;
		controller.setSlotContent(item.count,item.name);
	}

	public void OnPushToBankLuckOfMoney()
	{
		// transmitObject is set before loadLevel, so it is already in place when the shop level
		// loads.
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
	}

	/// <summary>
	/// Refreshes both price tags. The shuffle tag shows shuffleCost in gold. The spin tag shows
	/// spinCost for the current claimed count, or the free sprite with 1 when that cost is 0 or
	/// less. MakePixelPerfect resizes the sprites after their images change.
	/// </summary>
	public void updateSpinInfo()
	{
		f1.spriteName = "gold";
		l1.text = shuffleCost.ToString();

		int cost = 0;
		int hasReceivedCount = 0;
		for(int i = 0; i < slotItemList.Length;i++)
		{
			if(slotItemList[i].hasReceived)
			{
				hasReceivedCount++;
			}
		}
		cost = spinCost[hasReceivedCount];
		if(cost > 0)
		{
			f2.spriteName = "gold";
			l2.text = cost.ToString();
		}
		else 
		{
			f2.spriteName = "free";
			l2.text = "1";
		}
		f1.MakePixelPerfect();
		f2.MakePixelPerfect();

	}

}
