using UnityEngine;

/// <summary>
/// Joins the shop to the billing plug-in: loads the store once, then handles the purchase and
/// consume results.
/// </summary>
public static class BillingManager {
	public static bool isInited = false;

	public static void Init() {
		AndroidInAppPurchaseManager.OnStoreLoaded = OnStoreLoaded;
		AndroidInAppPurchaseManager.OnPurchased = OnPurchased;
		AndroidInAppPurchaseManager.OnConsumed = OnConsumed;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}

	private static PopupShop CurrentShop() {
		GameObject popup = UIManager.Instance.GetCurrentPopup();
		return popup != null ? popup.GetComponent<PopupShop>() : null;
	}

	private static void OnStoreLoaded(bool isSuccess) {
		isInited = isSuccess;
		if(CurrentShop() != null) {
			CurrentShop().SetCoinList();
		}
	}

	/// <summary>
	/// ads_free removes the ads; a coin pack is consumed so that it can be bought again, and the
	/// consume charges it. A refusal closes the loading and says so.
	/// </summary>
	private static void OnPurchased(bool isSuccess, GoogleProductTemplate product) {
		if(!isSuccess) {
			UIManager.Instance.CloseLoading();
			UIManager.Instance.OpenMessage(GameManager.Instance.GetTextKey("purchase_fail"));
		} else if(product.SKU == "ads_free") {
			GameManager.Instance.isAdFree = true;
			GameManager.Instance.BannerOff();
		} else {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(product.SKU);
		}
	}

	private static void OnConsumed(bool isSuccess, GoogleProductTemplate product) {
		if(isSuccess && CurrentShop() != null) {
			CurrentShop().SuccessConsume(product);
		}
	}
}
