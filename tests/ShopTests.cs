/*
 * Drives the shop popup through UIManager.OpenShop and its list rows, checking titles, prices,
 * result messages, coin and key balances and saved prefs. Buy clicks the ShopListItem on the
 * active object named itemN in the current tab. CloseMessage checks the text of the message that
 * follows and dismisses it, so the shop is current again before the next buy. Paid items depend on
 * the purchase manager singleton's approvePurchase flag, which GameTest resets to false, and on
 * GameManager.isTestMode.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	private PopupShop OpenShop(ShopItemType type) {
		ui.OpenShop(type);
		Player.Run(0);
		return Current.GetComponent<PopupShop>();
	}

	private static void Buy(int index) {
		Find("item" + index).GetComponent<ShopListItem>().OnClick();
	}

	/// <summary>
	/// A message must be dismissed here before the next Buy, because Find only sees active objects
	/// and the rows sit under the message.
	/// </summary>
	private static void CloseMessage(string text) {
		Assert.Equal(text, Text("messageLabel"));
		Current.GetComponent<PopupMessage>().OnOk();
	}

	private static int Coins {
		get { return GameManager.Instance.playerData.coin; }
	}

	[Fact]
	public void ShopOpensOnItsTabAndGivesInputBackOnClose() {
		GameManager.Instance.banner.SetActive(false);
		GameManager.Instance.isAdFree = true;
		ui.OpenShop(ShopItemType.KEY);
		PopupShop shop = Current.GetComponent<PopupShop>();
		// The ad and key tab positions are planted before Run. Afterwards, with ad-free on, the ad
		// tab is hidden, the key tab takes the ad tab's place (y=1) and the car item tab takes the
		// key tab's place (y=2).
		shop.leftTabAdObj.transform.localPosition = new Vector3(0, 1, 0);
		shop.leftTabKeyObj.transform.localPosition = new Vector3(0, 2, 0);
		Assert.True(shop.focusObjs[1].activeSelf && !shop.focusObjs[0].activeSelf);
		Assert.Equal("Key shop", shop.titleLabel.text);
		Player.Run(0);
		Assert.Equal("Car items", shop.leftTabCarItemLabel.text);
		Assert.Equal(new Vector3(0, 1, 0), shop.leftTabKeyObj.transform.localPosition);
		Assert.Equal(new Vector3(0, 2, 0), shop.leftTabCarItemObj.transform.localPosition);
		Assert.False(shop.leftTabAdObj.activeSelf);
		Assert.False(GameManager.Instance.banner.activeSelf);
		// While the shop is open the main page camera's mask is 0; after it closes the mask goes
		// back to 1024.
		Assert.Equal(0, MainMask);
		shop.Close();
		Assert.Null(Current);
		Assert.Equal(1024, MainMask);
	}

	[Fact]
	public void TabsSwitchTheListAndTitle() {
		PopupShop shop = OpenShop(ShopItemType.KEY);
		shop.ClickTabCarItem();
		Assert.Equal("Car item shop", shop.titleLabel.text);
		Assert.Equal("Lights", Text("nameLabel"));
		shop.ClickTabAdFree();
		Assert.Equal("Remove ads", shop.titleLabel.text);
		// The focus marker for the ad-free tab is index 3, as the key tab's is index 1 above.
		Assert.True(shop.focusObjs[3].activeSelf);
		shop.ClickTabCoin();
		Assert.Equal("Coin shop", shop.titleLabel.text);
		shop.ClickTabKey();
		Assert.Equal("Gold key", Text("nameLabel"));
	}

	[Fact]
	public void CoinTabLoadsTheStoreAndListsPacksByAmount() {
		// Clearing isInited and the product list makes opening the coin tab load the store again.
		// Afterwards the small loading popup is closed and popup input is restored to 2048.
		BillingManager.isInited = false;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products.Clear();
		OpenShop(ShopItemType.COIN);
		Assert.True(BillingManager.isInited);
		Assert.Null(Find("Loading_small(Clone)"));
		Assert.Equal(2048, ui.uiCam.eventReceiverMask);
		string[] names = { "1,000 Coins", "5,500 Coins", "12,000 Coins" };
		for(int i = 0; i < 3; i++) {
			ShopListItem item = Find("item" + i).GetComponent<ShopListItem>();
			Assert.Equal(names[i], item.nameLabel.text);
			Assert.Equal("+5", item.descLabel.text);
			// The bonus label has one leading character before the bonus value taken from the
			// model data.
			Assert.Equal(GameManager.Instance.modelDatas.coinList[i].bonus.ToString(), item.bonusLabel.text.Substring(1));
		}
		Assert.Equal("$0.99", Text("priceLabel"));
		Assert.Null(Find("item3"));
	}

	[Fact]
	public void CoinBonusCountsDownThenGoes() {
		int now = (int)GameManager.Instance.GetCurrentTime();
		// 3661 s is 1 h 1 min 1 s, so the label starts "01:01:0"; the last digit is left open in
		// case a second passes.
		PlayerPrefs.SetInt("ShopBonusFinishTime", now + 3661);
		PopupShop shop = OpenShop(ShopItemType.COIN);
		Assert.True(shop.coinBonusMark.activeSelf);
		Assert.StartsWith("01:01:0", shop.coinBonusRemainLabel.text);
		PlayerPrefs.SetInt("ShopBonusFinishTime", now + 50);
		// Each one-second run rereads ShopBonusFinishTime. A finish time 50 s ahead shows
		// "00:00:..", and one already past hides the label.
		Player.Run(1);
		Assert.StartsWith("00:00:", shop.coinBonusRemainLabel.text);
		PlayerPrefs.SetInt("ShopBonusFinishTime", now - 1);
		Player.Run(1);
		Assert.False(shop.coinBonusRemainLabel.gameObject.activeSelf);
	}

	[Fact]
	public void KeysAreBoughtWithCoins() {
		OpenShop(ShopItemType.KEY);
		Assert.Equal("800", Find("item0").GetComponent<ShopListItem>().priceLabel.text);
		// A new player's keys are full (5/5), so item1 is refused without spending. The gold key,
		// item0, costs 800 of the 1,000 coins, leaving 200.
		Buy(1);
		CloseMessage("Your keys are already full.");
		Assert.Equal(1000, Coins);
		Buy(0);
		CloseMessage("You got the keys.");
		Assert.Equal(200, Coins);
		Assert.Equal(1, GameManager.Instance.playerData.goldKey);
		// With one key, item2 adds one key for 100 coins, taking 200 to 100. Both other items then
		// cost more than the 100 left.
		GameManager.Instance.playerData.key = 1;
		Buy(2);
		CloseMessage("You got the keys.");
		Assert.Equal(2, GameManager.Instance.playerData.key);
		Assert.Equal("100", Text("coinLabel"));
		Buy(1);
		CloseMessage("Not enough coins.");
		Buy(0);
		CloseMessage("Not enough coins.");
		Assert.Equal(100, Coins);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerKey"));
	}

	[Fact]
	public void CarItemsRunForTheirTime() {
		OpenShop(ShopItemType.CAR_ITEM);
		Assert.Equal("Lights for 30 minutes", Text("descLabel"));
		Assert.Equal("Wipers for 2 hours", Find("item2").GetComponent<ShopListItem>().descLabel.text);
		// The lights cost 300 (1,000 to 700) and turn on only the LIGHT item. Buying them again
		// while they run is refused, and the wipers cost more than 700.
		Buy(0);
		CloseMessage("The item is on.");
		Assert.Equal(700, Coins);
		Assert.True(GameManager.Instance.CheckCarItemEnable(CarItemType.LIGHT));
		Assert.False(GameManager.Instance.CheckCarItemEnable(CarItemType.WIPER));
		Buy(0);
		CloseMessage("This item is still running.");
		Buy(2);
		CloseMessage("Not enough coins.");
		Assert.Equal(700, Coins);
		Assert.False(GameManager.Instance.CheckCarItemEnable(CarItemType.WIPER));
	}

	[Fact]
	public void AdFreeNeedsAPaidPurchase() {
		PopupShop shop = OpenShop(ShopItemType.COIN);
		shop.ClickTabAdFree();
		Assert.Equal("$2.99", Text("priceLabel"));
		// Without approvePurchase the purchase fails and nothing changes. With approval it sets
		// ad-free and hides the banner. Test mode grants it even without approval.
		Buy(0);
		CloseMessage("The purchase was not made.");
		Assert.False(GameManager.Instance.isAdFree);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.approvePurchase = true;
		GameManager.Instance.banner.SetActive(true);
		Buy(0);
		Assert.True(GameManager.Instance.isAdFree);
		Assert.False(GameManager.Instance.banner.activeSelf);
		GameManager.Instance.isAdFree = false;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.approvePurchase = false;
		GameManager.Instance.isTestMode = true;
		Buy(0);
		Assert.True(GameManager.Instance.isAdFree);
	}

	[Fact]
	public void CoinPacksChargeOnlyWhenPaid() {
		PopupShop shop = OpenShop(ShopItemType.COIN);
		// Pack 1 adds 5,500 coins only when approved. In test mode pack 0 adds 1,000, but 1,100
		// while bonus time runs (7,500 to 8,600). BuyCoin adds its amount of 40 as given, even
		// with the bonus running.
		Buy(1);
		CloseMessage("The purchase was not made.");
		Assert.Equal(1000, Coins);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.approvePurchase = true;
		Buy(1);
		Assert.Equal(6500, Coins);
		Assert.Equal("6,500", Text("coinLabel"));
		SA_Singleton<AndroidInAppPurchaseManager>.instance.approvePurchase = false;
		GameManager.Instance.isTestMode = true;
		Buy(0);
		Assert.Equal(7500, Coins);
		PlayerPrefs.SetInt("ShopBonusFinishTime", (int)GameManager.Instance.GetCurrentTime() + 60);
		Buy(0);
		Assert.Equal(8600, Coins);
		ShopItemData data = new ShopItemData();
		data.amount = 40;
		shop.BuyCoin(data);
		Assert.Equal(8640, Coins);
	}

	[Fact]
	public void KeyChargeTextAndTimeRules() {
		GameManager game = GameManager.Instance;
		game.playerData.key = 2;
		// Charging the full maxKey on top of 2 keys stops at 5. 3725 s formats as 01:02:05, and an
		// unknown text key comes back unchanged.
		game.ChargeKey(game.maxKey);
		Assert.Equal(5, game.playerData.key);
		Assert.Equal("01:02:05", game.GetHourSecString(3725));
		Assert.Equal("no_such_key", game.GetTextKey("no_such_key"));
	}
}
