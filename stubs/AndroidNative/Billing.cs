// Stand-in for the Android billing plug-in: a store with its own product list. Billing answers
// unpaid: a purchase fails unless approvePurchase is set, which only tests do.
using System;
using System.Collections.Generic;

public class SA_Singleton<T> where T : class, new() {
	private static T singleton;

	public static T instance {
		get {
			if(singleton == null) {
				singleton = new T();
			}
			return singleton;
		}
	}
}

public class GoogleProductTemplate {
	public string SKU;
	public string title;
	public string price;
	public string description;

	public GoogleProductTemplate(string SKU, string title, string price, string description) {
		this.SKU = SKU;
		this.title = title;
		this.price = price;
		this.description = description;
	}
}

public class AndroidInventory {
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
}

public delegate void BillingResultCallback(bool isSuccess, GoogleProductTemplate product);

public class AndroidInAppPurchaseManager {
	public static Action<bool> OnStoreLoaded;
	public static BillingResultCallback OnPurchased;
	public static BillingResultCallback OnConsumed;

	public AndroidInventory inventory = new AndroidInventory();
	public bool approvePurchase;
	private List<string> owned = new List<string>();

	/// <summary>
	/// Fills the inventory from the store's product list, then reports.
	/// </summary>
	public void loadStore() {
		inventory.products.Clear();
		inventory.products.Add(new GoogleProductTemplate("coin_02", "5,500 Coins", "$4.99", "5500"));
		inventory.products.Add(new GoogleProductTemplate("ads_free", "Remove Ads", "$2.99", "Removes the ads"));
		inventory.products.Add(new GoogleProductTemplate("coin_03", "12,000 Coins", "$9.99", "12000"));
		inventory.products.Add(new GoogleProductTemplate("coin_01", "1,000 Coins", "$0.99", "1000"));
		if(OnStoreLoaded != null) {
			OnStoreLoaded(true);
		}
	}

	public void purchase(string SKU) {
		GoogleProductTemplate product = Find(SKU);
		bool isSuccess = approvePurchase && product != null;
		if(isSuccess) {
			owned.Add(SKU);
		}
		if(OnPurchased != null) {
			OnPurchased(isSuccess, product);
		}
	}

	/// <summary>
	/// Consumes an owned product so that it can be bought again.
	/// </summary>
	public void consume(string SKU) {
		bool isSuccess = owned.Remove(SKU);
		if(OnConsumed != null) {
			OnConsumed(isSuccess, Find(SKU));
		}
	}

	private GoogleProductTemplate Find(string SKU) {
		foreach(GoogleProductTemplate product in inventory.products) {
			if(product.SKU == SKU) {
				return product;
			}
		}
		return null;
	}
}
