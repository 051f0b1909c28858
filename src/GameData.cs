using System.Collections.Generic;

public enum CustomLevel {
	SPLASH,
	MAIN,
	DRIVE
}

public enum Locale {
	EN,
	KR,
	JP,
	ID
}

/// <summary>
/// The player's flag; each name is also the flag's sprite name.
/// </summary>
public enum LocaleKey {
	US,
	KR,
	JP,
	ID
}

public enum ControlType {
	TILTING,
	PAD_LEFT,
	PAD_RIGHT
}

public enum PopupType {
	MESSAGE,
	MESSAGE_CONFIRM
}

public delegate void MessageConfirmCallback();

public enum ShopItemType {
	COIN,
	KEY,
	CAR_ITEM,
	AD_FREE
}

public enum CarItemType {
	LIGHT,
	BUMPER,
	WIPER
}

public class ShopItemData {
	public string id;
	public string name;
	public string desc;
	public string spriteName;
	public string cashStr;
	public string type;
	public ShopItemType shopItemType;
	public bool isCash;
	public int amount;
	public int bonus;
	public int coin;
}

public class ShopCoinData {
	public string googleplayId;
	public int coin;
	public int bonus;

	public ShopCoinData(string googleplayId, int coin, int bonus) {
		this.googleplayId = googleplayId;
		this.coin = coin;
		this.bonus = bonus;
	}
}

/// <summary>
/// A car item: name and desc are text keys, amount is how long it lasts in seconds, coin its price.
/// </summary>
public class CarItemData {
	public string type;
	public string name;
	public string desc;
	public int amount;
	public int coin;

	public CarItemData(string type, string name, string desc, int amount, int coin) {
		this.type = type;
		this.name = name;
		this.desc = desc;
		this.amount = amount;
		this.coin = coin;
	}
}

public class ModelDatas {
	public List<ShopCoinData> coinList = new List<ShopCoinData>();
}

/// <summary>
/// carItemEndTime holds, for each CarItemType, the Unix second at which that item runs out.
/// </summary>
public class PlayerData {
	public int coin;
	public int key;
	public int goldKey;
	public int flag;
	public int[] carItemEndTime = new int[3];
}

public class CarData {
	public string name;
}

public class UserData {
	public string name;
}
