/*
 * Shows the shop popup with four tabs: coins, keys, car items and ad removal. A tab click sets
 * currentShopType, and SetTab highlights the tab, sets the title and rebuilds the scrolling list.
 * Each list builder fills a ShopItemData list, which the panel binds to ShopListItem rows by
 * index. Coin and ad entries come from the Android store inventory. Key and car-item entries come
 * from GameManager prices and data. BuyItem turns a tapped row into a store purchase, a test-mode
 * grant, or a coin spend followed by a key or item charge.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupShop : Popup {
	public UIDraggablePanel2 panel;
	/// <summary>
	/// Doubles as an index into focusObjs in SetTab.
	/// </summary>
	private ShopItemType currentShopType = ShopItemType.COIN;
	
	public UILabel leftTabCoinLabel;
	public UILabel leftTabKeyLabel,leftTabCarItemLabel,leftTabAdItemLabel;
	public UILabel coinBonusRemainLabel;
	
	public GameObject[] focusObjs;
	
	public GameObject coinBonusMark;
	
	public GameObject leftTabCoinObj,leftTabAdObj,leftTabKeyObj,leftTabCarItemObj;

	public UILabel titleLabel;
	/// <summary>
	/// Backs the rows for the key, car-item and coin lists; the panel callbacks read it by index
	/// after Init, so it must not change while those rows are shown.
	/// </summary>
	private List <ShopItemData> datas = new List<ShopItemData>();
	
	public override void Start ()
	{
		base.Start();

		// Once ads are removed, the tabs move up one slot and the ad tab hides. The car-item tab
		// copies the key tab's position before the key tab moves into the ad tab's slot, so this
		// order matters.
		if(GameManager.Instance.isAdFree){
			leftTabCarItemObj.transform.localPosition = leftTabKeyObj.transform.localPosition;
			leftTabKeyObj.transform.localPosition = leftTabAdObj.transform.localPosition;
			leftTabAdObj.SetActive(false);
		}
		leftTabCoinLabel.text = GameManager.Instance.GetTextKey("shop_left_tab_coin");
		leftTabKeyLabel.text = GameManager.Instance.GetTextKey("shop_left_tab_key");
		leftTabCarItemLabel.text = GameManager.Instance.GetTextKey("shop_left_tab_car_item");
		leftTabAdItemLabel.text = GameManager.Instance.GetTextKey("shop_left_tab_ad_item");
    GameManager.Instance.BannerOn();
	}

	public override void Close ()
	{
		base.Close ();
	}
	
	public void OpenShop(ShopItemType type){
			currentShopType = type;
			SetTab ();
	}

	public void ClickTabCoin(){
		OpenShop (ShopItemType.COIN);
	}
	public void ClickTabKey(){
		OpenShop (ShopItemType.KEY);
	}
	public void ClickTabCarItem(){
		OpenShop (ShopItemType.CAR_ITEM);
	}
	public void ClickTabAdFree(){
		OpenShop (ShopItemType.AD_FREE);
	}
	
	public void SetTab(){
    // Only the focus object whose index equals the enum value of the current tab is shown, so the
    // array order must follow the ShopItemType values.
    for (int i = 0; i < focusObjs.Length; i++) {
      focusObjs[i].SetActive((int)currentShopType == i);
		}
		coinBonusMark.SetActive (GameManager.Instance.isCoinBonus);

		switch(currentShopType){
		case ShopItemType.COIN :
			titleLabel.text = GameManager.Instance.GetTextKey("shop_title_coin");

			
			// The loading indicator opened here is closed at the end of SetCoinList. If billing is
			// not yet initialised, only Init is called at this point.
			UIManager.Instance.OpenLoadingSmall();
			if (!BillingManager.isInited)
			{
				BillingManager.Init();
			}
			else
			{
				SetCoinList();
			}
			
			coinBonusRemainLabel.gameObject.SetActive(GameManager.Instance.isCoinBonus);
			if(GameManager.Instance.isCoinBonus){
				CheckCoinBonusRemain();
			}
			break;
		case ShopItemType.KEY :
			coinBonusRemainLabel.gameObject.SetActive(false);

			titleLabel.text = GameManager.Instance.GetTextKey("shop_title_key");
			SetKeyList();
			break;
		case ShopItemType.CAR_ITEM :
			coinBonusRemainLabel.gameObject.SetActive(false);

			titleLabel.text = GameManager.Instance.GetTextKey("shop_title_car_item");
			SetCarItemList();
			break;
		case ShopItemType.AD_FREE :
			coinBonusRemainLabel.gameObject.SetActive(false);
			titleLabel.text = GameManager.Instance.GetTextKey("shop_title_ad_item");
			SetAdItemList();
			break;
		}
		
	}
	
	
	/// <summary>
	/// Redraws the time left on the coin bonus and schedules itself again one second later for as
	/// long as the bonus is active. For example, a finish time of 5000 and a current time of 4700
	/// pass 300 to GetHourSecString.
	/// </summary>
	private void CheckCoinBonusRemain(){
		if(GameManager.Instance.isCoinBonus){
			coinBonusRemainLabel.text = GameManager.Instance.GetHourSecString(
				PlayerPrefs.GetInt("ShopBonusFinishTime") - (int)GameManager.Instance.GetCurrentTime());
			Invoke("CheckCoinBonusRemain",1f);
		}else{
			coinBonusRemainLabel.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Builds three fixed key offers: a gold key with amount 0, a full refill of maxKey keys, and a
	/// single key. The zero amount lets BuyItem skip the full-keys check for the gold key.
	/// </summary>
	private void SetKeyList(){
		panel.RemoveAll();
		datas.Clear();
		
		ShopItemData data1 = new ShopItemData();
		data1.name = GameManager.Instance.GetTextKey("gold_key");
		data1.shopItemType = ShopItemType.KEY;
		data1.amount = 0;
		data1.cashStr = string.Format("{0:n0}",GameManager.Instance.goldKeyCost);
		data1.spriteName = "key_shop_02";
		data1.desc = GameManager.Instance.GetTextKey("gold_key_desc");
		data1.coin = GameManager.Instance.goldKeyCost;
		
		ShopItemData data2 = new ShopItemData();
		data2.name = GameManager.Instance.maxKey.ToString();
		data2.shopItemType = ShopItemType.KEY;
		data2.amount = GameManager.Instance.maxKey;
		data2.cashStr = string.Format("{0:n0}",GameManager.Instance.fullChargeKeyCost);
		data2.spriteName = "key_shop_01";
		data2.coin = GameManager.Instance.fullChargeKeyCost;
		
		ShopItemData data3 = new ShopItemData();
		data3.name = "1";
		data3.shopItemType = ShopItemType.KEY;
		data3.amount = 1;
		data3.cashStr = string.Format("{0:n0}",GameManager.Instance.aChargeKeyCost);
		data3.spriteName = "key_shop_01";
		data3.coin = GameManager.Instance.aChargeKeyCost;
		
		datas.Add(data1);
		datas.Add(data2);
		datas.Add(data3);	
		
		panel.Init(datas.Count, (item, index) => {
			item.Target.GetComponent<ShopListItem>().SetData(datas[index]);
		});
	}
	
	private void SetCarItemList(){
		panel.RemoveAll();
		datas.Clear();
		
		for (int i = 0; i < GameManager.Instance.carItemDatas.Count; i++) {
			ShopItemData data = new ShopItemData();
			data.shopItemType = ShopItemType.CAR_ITEM;
			data.name = GameManager.Instance.GetTextKey(GameManager.Instance.carItemDatas[i].name);
			GameManager.DebugLog(GameManager.Instance.GetTextKey(GameManager.Instance.carItemDatas[i].desc) + " || " + GameManager.Instance.carItemDatas[i].amount);
			// Values below 3600 are shown divided by 60 and larger ones divided by 3600, using
			// integer division. For example, 1800 shows 30, 7200 shows 2 and 5400 shows 1;
			// data.amount still keeps the raw value.
			int amount = GameManager.Instance.carItemDatas[i].amount < 3600 ? GameManager.Instance.carItemDatas[i].amount / 60 : GameManager.Instance.carItemDatas[i].amount / 3600;
			data.desc = string.Format( GameManager.Instance.GetTextKey(GameManager.Instance.carItemDatas[i].desc),amount);
			data.cashStr = string.Format("{0:n0}",GameManager.Instance.carItemDatas[i].coin);
			data.type = GameManager.Instance.carItemDatas[i].type;
			data.amount = GameManager.Instance.carItemDatas[i].amount;
			data.coin = GameManager.Instance.carItemDatas[i].coin;
			
			// A type other than these three leaves spriteName at its default.
			switch(data.type){
				case "LIGHT": 
					data.spriteName = "item_wheel";
					break;
				case "BUMPER": 
					data.spriteName = "item_bumper";
					break;
				case "WIPER": 
					data.spriteName = "item_Wiper";
					break;
			}
			datas.Add(data);
		}
		
		panel.Init(datas.Count, (item, index) => {
			item.Target.GetComponent<ShopListItem>().SetData(datas[index]);
		});
	}
	
	/// <summary>
	/// Adds at most one row, for the "ads_free" product, and stops at the first match. With no such
	/// product the panel is given zero rows.
	/// </summary>
	private void SetAdItemList(){
		panel.RemoveAll();
		datas.Clear();
		List<ShopItemData> shopDatas = new List<ShopItemData>();
		
		for (int i = 0; i < SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products.Count; i++) {
				if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].SKU == "ads_free"){
				ShopItemData data = new ShopItemData();
				data.name = GameManager.Instance.GetTextKey("ad_item_desc");
				data.id = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].SKU;
				data.isCash = true;
				data.shopItemType = ShopItemType.AD_FREE;
				data.spriteName = "ad_shop_01";
				data.cashStr = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].price;
				shopDatas.Add(data);
				break;
			}
		}
		
		panel.Init(shopDatas.Count, (item, index) => {
			item.Target.GetComponent<ShopListItem>().SetData(shopDatas[index]);
		});
	}
	
	/// <summary>
	/// Builds one row per store product except "ads_free". Each row takes its coin amount and bonus
	/// from the first coinList entry whose googleplayId equals the SKU. A product with no match
	/// keeps the default amount.
	/// </summary>
	public void SetCoinList(){
		panel.RemoveAll ();
		datas.Clear ();
		List<ShopItemData> shopDatas = new List<ShopItemData>();
		
		for (int i = 0; i < SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products.Count; i++) {
			if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].SKU == "ads_free"){
				continue;
			}
			ShopItemData data = new ShopItemData ();
			data.name = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].title;
			data.id = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].SKU;
			data.isCash = true;
			
			for (int j = 0; j < GameManager.Instance.modelDatas.coinList.Count; j++) {
				if (GameManager.Instance.modelDatas.coinList [j].googleplayId == data.id) {
					data.amount = GameManager.Instance.modelDatas.coinList [j].coin;
					data.bonus = GameManager.Instance.modelDatas.coinList [j].bonus;
					break;
				}
			}
			data.spriteName = "coin_shop_01";
			data.desc = "+"+GameManager.Instance.maxKey.ToString();
			data.cashStr = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products[i].price;
			
			shopDatas.Add(data);
		}
		
		
		// Insertion sort by amount, ascending: each row goes before the first row already placed
		// with a larger amount, otherwise at the end. Equal amounts keep store order. For example,
		// 500, 100, 300 become [500], then [100,500], then [100,300,500].
		for (int i = 0; i < shopDatas.Count; i++) {
			
			int amount = shopDatas[i].amount;
			bool isInsert = false;
			
			for (int j = 0; j < datas.Count; j++) {
				if(datas[j].amount>amount){
					isInsert = true;
					datas.Insert(j,shopDatas[i]);
					break;
				}
			}
			if(isInsert==false){
				datas.Add(shopDatas[i]);
			}
		}
		
		
		panel.Init (datas.Count, (item, index) => {
			item.Target.GetComponent<ShopListItem>().SetData(datas[index]);
		});
		
		UIManager.Instance.CloseLoading ();
	}
	private void ResetPosition(){
		panel.ResetPosition();
		panel.Grid.Reposition ();
	}
	
	
	private void OnEnable(){
	}
	
	private void OnDisable(){
	}
	
	
	public void SuccessConsume(GoogleProductTemplate data){
		// The coin count is read from the product description; a description that is not an
		// integer makes int.Parse throw.
		GameManager.Instance.ChargeCoin(int.Parse(data.description));
	}
	
	public void BuyCoin(ShopItemData data){
		GameManager.Instance.ChargeCoin(data.amount);
	}
	
	public void BuyItem(ShopItemData data){
		Debug.Log(data.shopItemType + " // " + GameManager.Instance.isTestMode);
		switch(data.shopItemType){
			
			case ShopItemType.COIN:
			// In test mode no store call is made. The first coinList entry with the same coin
			// count is granted, and if none matches, null is passed.
			if(GameManager.Instance.isTestMode){
				ShopCoinData payData = null;
				
				for (int i = 0; i < GameManager.Instance.modelDatas.coinList.Count; i++) {
					if(GameManager.Instance.modelDatas.coinList[i].coin == data.amount){
						payData= GameManager.Instance.modelDatas.coinList[i];
						break;
					}
				}
				
				GameManager.Instance.SuccessBuyCoin(payData);
			}else{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(data.id);
			}
			break;
		case ShopItemType.AD_FREE:
			if(GameManager.Instance.isTestMode){
				GameManager.Instance.isAdFree = true;
				GameManager.Instance.BannerOff();
			}else{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(data.id);
			}

			break;
		case ShopItemType.KEY:
			// Buying keys is refused once the player holds maxKey or more. The gold key, whose
			// amount is 0, is still allowed.
			if(data.amount>0 && GameManager.Instance.playerData.key>=GameManager.Instance.maxKey){
				UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_key_fail"));
				return;
			}
			
			// UseCoin reports whether the coins were spent; keys are charged and success is shown
			// only in that case.
			if(GameManager.Instance.UseCoin(data.coin)){
				GameManager.Instance.ChargeKey(data.amount);
				UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_car_key_success"));
			}
			break;
		case ShopItemType.CAR_ITEM:
			switch(data.type){
				case "LIGHT": 
				
				// A true result from CheckCarItemEnable blocks the purchase with the failure
				// message before any coins are spent.
				if(GameManager.Instance.CheckCarItemEnable(CarItemType.LIGHT)){
					UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_item_fail"));
					return;
				}
				
				if(GameManager.Instance.UseCoin(data.coin)){
					GameManager.Instance.ChargeCarItem(CarItemType.LIGHT, data.amount);
				}else{
					// A failed coin spend returns with no message and also skips the
					// UpdatePlayerInfo call at the end of the method.
					return;
				}
					break;
				case "BUMPER": 
				
				if(GameManager.Instance.CheckCarItemEnable(CarItemType.BUMPER)){
					UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_item_fail"));
					return;
				}
				
				if(GameManager.Instance.UseCoin(data.coin)){
					GameManager.Instance.ChargeCarItem(CarItemType.BUMPER, data.amount);
				}else{
					return;
				}
					break;
				case "WIPER": 
				
				if(GameManager.Instance.CheckCarItemEnable(CarItemType.WIPER)){
					UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_item_fail"));
					return;
				}
				
				if(GameManager.Instance.UseCoin(data.coin)){
					GameManager.Instance.ChargeCarItem(CarItemType.WIPER, data.amount);
				}else{
					return;
				}
					
					break;
			}
			UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("buy_item_success"));
			break;
		}
		
		// Reached only when no branch returned early, so player info refreshes after a charge or a
		// store request.
		MainManager.Instance.UpdatePlayerInfo();
	}
}
