/*
 * Runs the shop screen with three tabs chosen by currentForce. Start builds the character and item
 * lists from the weapon configuration and takes the payment list, then updateTable destroys and
 * recreates one grid cell per entry for the active tab and resets the scroll. Cells call
 * OnBuyCharacter or OnBuyItems to open confirm popups under the camera, which answer through
 * SendMessage with UpdateDataInTable, ShowLuckOfMoney or tryEquipAutomatic. OnLevelWasLoaded and
 * the LuckOfMoney hooks can switch to the bank tab and request a jump down the list via
 * needToJumpCash.
 */
using UnityEngine;
using System.Collections;

public class ShopManagerLogic : MonoBehaviour {

	/// <summary>
	/// currentForce decides both which list updateTable builds and which cell component
	/// UpdateDataInTable looks up.
	/// </summary>
	public enum Force
	{
		CHARACTOR , ITEMS , BAMK
	}

	public TopBarLogic topBar;

	public UIGrid grid;
	public Transform characterCell;
	public Transform itemCell;
	public Transform bankCell;

	public UIPanel panel;
	
	public Force currentForce;
	
	/// <summary>
	/// Gear for the character tab: bullet proofs, gloves, golden clip and golden bullet, in that
	/// order.
	/// </summary>
	private WeaponConfiguration.ShopItem[] characterList;
	private WeaponConfiguration.ShopItem[] itemList;
	private WeaponConfiguration.Payment[] payments;

	public Transform shopCharacterBuyConfirm;
	public Transform shopItemBuyConfirm;
	public Transform shopBankBuyConfirm;

	public Transform camera;

	public UISprite characterBtnSprite;
	public UISprite itemsBtnSprite;
	public UISprite bankBtnSprite;

	public GameObject luckOfMoneyGameObject;

	public GameObject firstPurchaseBonusObject;

	/// <summary>
	/// One-shot request to scroll the bank list down; set for "bank_cash" or by
	/// OnPushToBankLuckOfMoneyCash, cleared once updateTable applies it on the bank tab.
	/// </summary>
	private bool needToJumpCash = false;

	// Use this for initialization
	void Start () {
		// One ArrayList is reused for both lists; ToArray copies entries into a new array, so
		// Clear doesn't empty the built list.
		ArrayList itemArray = new ArrayList();
		itemArray.AddRange( GameSetting.GetInstance().weaponConfiguration.bulletProofs );
		itemArray.AddRange( GameSetting.GetInstance().weaponConfiguration.gloves );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.goldenClip );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.goldenBullet );

		characterList = (WeaponConfiguration.ShopItem[])itemArray.ToArray(typeof(WeaponConfiguration.ShopItem));
		itemArray.Clear();

		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.normalGrenade );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.highGrenade );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.burnGrenade );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.healthRecover );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.timeFreeze );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.headLargen );
		itemArray.Add( GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget );

		itemList = (WeaponConfiguration.ShopItem[])itemArray.ToArray(typeof(WeaponConfiguration.ShopItem));
		itemArray.Clear();

		this.payments = GameSetting.GetInstance().weaponConfiguration.payments;

		this.updateTable();

		Screen.showCursor = true;

		// Non-paying players see the first-purchase offer when the session flag is set, which
		// clears it; otherwise it shows with one chance in three, since integer Random.Range(1, 4)
		// returns 1, 2 or 3.
		if( GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession && !GameSetting.GetInstance().playerConfiguration.isRMBPlayer )
		{
			this.firstPurchaseBonusObject.SetActive(true);
			GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession = false;
		}
		else if( !GameSetting.GetInstance().playerConfiguration.isRMBPlayer && Random.Range( 1 , 4 ) == 1 )
		{
			this.firstPurchaseBonusObject.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Refreshes existing cells in place; each child must carry the current tab's cell component,
	/// so this is only valid after updateTable built the grid for currentForce.
	/// </summary>
	public void UpdateDataInTable()
	{
		foreach( Transform t in this.grid.transform )
		{
			if( this.currentForce == Force.CHARACTOR )
			{
				ShopCharacterCell scc = t.gameObject.GetComponent< ShopCharacterCell >();
				
				scc.updateData();
			}
			else if( this.currentForce == Force.ITEMS )
			{
				ShopItemCell sic = t.gameObject.GetComponent<ShopItemCell>();
				
				sic.updateData();
			}
			else if( this.currentForce == Force.BAMK )
			{
				ShopBankItemCell sbic = t.gameObject.GetComponent< ShopBankItemCell > ();

				sbic.updateData();
			}
		}

		this.topBar.SendMessage( "updateUserInfo" );
	}

	private void updateTable()
	{
		Debug.Log( "updateTable:" + this.currentForce );

		// Children are removed from the last index down because DestroyImmediate detaches each at
		// once, which also keeps old cells out of the Reposition below.
		for( int i = ( this.grid.transform.GetChildCount() - 1 ) ; i  >= 0  ; i-- )
		{
			Transform t = this.grid.transform.GetChild(i);
			GameObject.DestroyImmediate( t.gameObject );
		}

		if( this.currentForce == Force.CHARACTOR )
		{
			for( int i = 0 ; i < this.characterList.Length ; i++ )
			{
				WeaponConfiguration.ShopItem item = this.characterList[i];

				// localScale is reset after parenting, since assigning parent keeps the world
				// scale.
				Transform t = Instantiate(this.characterCell , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
				t.parent = this.grid.transform;
				t.localScale = new Vector3(1, 1 , 1);

				t.gameObject.GetComponent< ShopCharacterCell >().item = item;
				t.gameObject.GetComponent< ShopCharacterCell >().shopManagerLogic = this;

				t.gameObject.GetComponent< ShopCharacterCell >().updateData();

			}

			// The active tab's button uses the sprite name with the Force suffix.
			this.characterBtnSprite.spriteName = "characterForce";
			this.itemsBtnSprite.spriteName = "items";
			this.bankBtnSprite.spriteName = "bank";
		}
		else if( this.currentForce == Force.ITEMS )
		{
			for( int i = 0 ; i < this.itemList.Length ; i++ )
			{
				WeaponConfiguration.ShopItem item = this.itemList[i];
				
				Transform t = Instantiate(this.itemCell , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
				t.parent = this.grid.transform;
				t.localScale = new Vector3(1, 1 , 1);
				
				t.gameObject.GetComponent< ShopItemCell >().item = item;
				t.gameObject.GetComponent< ShopItemCell >().shopManagerLogic = this;
				
				t.gameObject.GetComponent< ShopItemCell >().updateData();
			}

			this.characterBtnSprite.spriteName = "character";
			this.itemsBtnSprite.spriteName = "itemsForce";
			this.bankBtnSprite.spriteName = "bank";
		}
		else if( this.currentForce == Force.BAMK )
		{
			for( int i = 0 ; i < this.payments.Length ;  i++ )
			{
				// Payments flagged unavailable get no cell.
				if( this.payments[i].isAvailable == false )
				{
					continue;
				}

				Transform t = Instantiate(this.bankCell , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
				t.parent = this.grid.transform;
				t.localScale = new Vector3(1, 1 , 1);

				t.gameObject.GetComponent< ShopBankItemCell >().payment = this.payments[i];
				t.gameObject.GetComponent< ShopBankItemCell >().shopManagerLogic = this;
				
				t.gameObject.GetComponent< ShopBankItemCell >().updateData();
			}

			this.characterBtnSprite.spriteName = "character";
			this.itemsBtnSprite.spriteName = "items";
			this.bankBtnSprite.spriteName = "bankForce";
		}
		this.grid.Reposition();

		// Stops any running spring motion so it can't pull the panel away from the position set
		// below.
		if( panel.gameObject.GetComponent<SpringPanel>() != null )
		{
			panel.gameObject.GetComponent<SpringPanel>().enabled = false;
		}
		
		Vector4 clipRange = panel.clipRange;
		
		// Default view: clip offset -30 with the panel at y 0 shows the top of the list.
		clipRange.y = -30;
		
		Vector3 position = panel.transform.localPosition;
		position.y = 0;

		if (this.needToJumpCash && this.currentForce == ShopManagerLogic.Force.BAMK)
		{
			// Jumps five rows down, minus 5 pixels; clip and panel move by equal and opposite
			// amounts. With cellHeight 100 the clip y is -525 and panel y 495.
			clipRange.y = -30 - 5 * grid.cellHeight + 5;
			position.y += 5 * grid.cellHeight - 5;
			this.needToJumpCash = false;
		}
		
		panel.clipRange = clipRange;
		panel.transform.localPosition = position;
	}

	public void OnCharacter()
	{
		// Pressing the current tab again does nothing, so the list isn't rebuilt or scrolled back.
		if( this.currentForce != ShopManagerLogic.Force.CHARACTOR )
		{
			this.currentForce = ShopManagerLogic.Force.CHARACTOR;
			this.updateTable();
		}
	}
	
	public void OnItems()
	{
		if( this.currentForce != ShopManagerLogic.Force.ITEMS )
		{
			this.currentForce = ShopManagerLogic.Force.ITEMS;
			this.updateTable();
		}
	}

	public void OnBank()
	{
		if( this.currentForce != ShopManagerLogic.Force.BAMK )
		{
			this.currentForce = ShopManagerLogic.Force.BAMK;
			this.updateTable();
		}
	}

	public void OnBuyCharacter( WeaponConfiguration.ShopItem item )
	{
		Debug.Log("OnBuyCharacter");
		// The popup sits under the camera at local z -15; updateGameObject points back here so its
		// SendMessage calls reach this component.
		Transform t = Instantiate( this.shopCharacterBuyConfirm , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
		t.parent = this.camera;
		t.localScale = new Vector3(1, 1 , 1);
		t.localPosition = new Vector3( 0 , 0 , -15 );

		t.gameObject.GetComponent< ShopCharacterBuyConfirm >().item = item;
		t.gameObject.GetComponent< ShopCharacterBuyConfirm >().updateData();
		t.gameObject.GetComponent< ShopCharacterBuyConfirm >().updateGameObject = this.gameObject;
	}

	public void OnBuyItems( WeaponConfiguration.ShopItem item )
	{
		Debug.Log("OnBuyItems");
		Transform t = Instantiate( this.shopItemBuyConfirm , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
		t.parent = this.camera;
		t.localScale = new Vector3(1, 1 , 1);
		t.localPosition = new Vector3( 0 , 0 , -15 );
		
		t.gameObject.GetComponent< ShopItemBuyConfirm >().item = item;
		t.gameObject.GetComponent< ShopItemBuyConfirm >().updateGameObject = this.gameObject;
		t.gameObject.GetComponent< ShopItemBuyConfirm >().updateData();
	}

	void OnLevelWasLoaded()
	{
		// transmitObject is expected to be a string: a value starting with "bank" opens the bank
		// tab and "bank_cash" also requests the scroll jump. It is cleared so later loads don't
		// repeat it; both settings take effect at the next updateTable.
		System.Object o = LevelController.GetInstance().transmitObject;
		if( o != null )
		{
			string str = o as string;
			if( str.StartsWith( "bank" ) )
			{
				this.currentForce = Force.BAMK;
			}
			if( str == "bank_cash" )
			{
				this.needToJumpCash = true;
				Debug.Log("BANK_CASH");
			}
			LevelController.GetInstance().transmitObject = null;
		}
	}

	/// <summary>
	/// Receives through SendMessage the price that couldn't be paid (for items, the whole bundle)
	/// and shows the shortage popup at local z -13.
	/// </summary>
	public void ShowLuckOfMoney( Resource r )
	{
		GameObject go = Instantiate( this.luckOfMoneyGameObject ) as GameObject;
		go.transform.parent = this.camera;
		go.transform.localPosition = new Vector3(0,0,-13);
		go.transform.localScale = new Vector3(1,1,1);

		go.GetComponent< LuckOfMoneyController >().pushNotificationObject = this.gameObject;
		go.GetComponent< LuckOfMoneyController >().resource = r;
		go.GetComponent< LuckOfMoneyController >().updateData();
	}

	public void OnPushToBankLuckOfMoney()
	{
		this.OnBank();
	}

	public void OnPushToBankLuckOfMoneyCash()
	{
		// If the bank tab is already showing, OnBank does nothing and the flag waits for the next
		// bank rebuild.
		this.needToJumpCash = true;
		this.OnBank();
	}

	public void tryEquipAutomatic( WeaponConfiguration.ShopItem item )
	{
		// Sent by the character confirm popup after a successful purchase.
		GameSetting.GetInstance().tryEquipCharacter( item );
		topBar.SendMessage( "updateUserInfo" );
	}

	public void OnBuyBank( WeaponConfiguration.Payment payment )
	{
		Transform t = Instantiate( this.shopBankBuyConfirm , new Vector3( 0 , 0 , 0 ) , Quaternion.identity) as Transform;
		t.parent = this.camera;
		t.localScale = new Vector3(1, 1 , 1);
		t.localPosition = new Vector3( 0 , 0 , -15 );
		
		t.gameObject.GetComponent< ShopBankBuyConfirm >().payment = payment;
		t.gameObject.GetComponent< ShopBankBuyConfirm >().updateData();
		t.gameObject.GetComponent< ShopBankBuyConfirm >().updateGameObject = this.gameObject;
	}

	public void OnPaySuccess()
	{
		// Refreshes the top bar's user info after a payment.
		this.topBar.updateUserInfo();
	}
}
