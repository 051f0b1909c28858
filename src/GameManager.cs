/*
 * Holds the game's settings, texts, background music, banner, shop tables and the player's data.
 * Instance finds the scene's GameManager or builds one from the Prefabs/GameManager prefab. Awake
 * fills the coin packs and car items, loads the texts for the saved locale, then loads or resets
 * the player. Settings are read from PlayerPrefs on each access. The player's fields change in
 * memory first, and SavePlayerData writes them back; the spending and charging methods call it
 * themselves.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's settings, texts, sound, banner, shop data and player. Settings and the player are
/// kept in PlayerPrefs; the player is saved on every change.
/// </summary>
public class GameManager : MonoBehaviour {
	private static GameManager instance;
	public AudioSource bgmSource;
	public GameObject banner;

	public string version = "1.0.0";
	public Locale locale = Locale.EN;
	public CustomLevel currentLevel = CustomLevel.SPLASH;
	public TitleManager title;
	public bool isAdFree = false;
	public bool isTestMode = false;
	public int sensiStepMax = 10;
	public int maxKey = 5;
	public int goldKeyCost = 800;
	public int fullChargeKeyCost = 300;
	public int aChargeKeyCost = 100;
	public PlayerData playerData;
	public ModelDatas modelDatas = new ModelDatas();
	public List<CarItemData> carItemDatas = new List<CarItemData>();

	private Dictionary<string, string> texts = new Dictionary<string, string>();
	private const int bgmCount = 2;

	public static GameManager Instance {
		get {
			if(instance == null) {
				// An existing GameManager in the scene is used first; the prefab is built only
				// when there is none.
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;

				if(instance == null) {
					GameObject newObject = Instantiate(Resources.Load("Prefabs/GameManager")) as GameObject;
					newObject.name = "GameManager";
					instance = newObject.GetComponent<GameManager>();
				}

				DontDestroyOnLoad(instance);
			}

			return instance;
		}
	}

	public static void DebugLog(object message) {
		Debug.Log(message);
	}

	void Awake() {
		// Each id is the billing SKU, and each bonus is a tenth of its coins: for example, 5500
		// gives 550.
		modelDatas.coinList.Add(new ShopCoinData("coin_01", 1000, 100));
		modelDatas.coinList.Add(new ShopCoinData("coin_02", 5500, 550));
		modelDatas.coinList.Add(new ShopCoinData("coin_03", 12000, 1200));
		// The type string matches a CarItemType name, and amount is in seconds: 1800 is 30
		// minutes.
		carItemDatas.Add(new CarItemData("LIGHT", "item_light", "item_light_desc", 1800, 300));
		carItemDatas.Add(new CarItemData("BUMPER", "item_bumper", "item_bumper_desc", 3600, 500));
		carItemDatas.Add(new CarItemData("WIPER", "item_wiper", "item_wiper_desc", 7200, 800));

		// An unset key reads 0, which is Locale.EN.
		SetLanguage((Locale)PlayerPrefs.GetInt("SettingLocale"));
		LoadPlayerData();
	}

	public ControlType controlType {
		// An unset key reads 0, which is TILTING.
		get { return (ControlType)PlayerPrefs.GetInt("SettingControl"); }
		set { PlayerPrefs.SetInt("SettingControl", (int)value); }
	}

	public int GetTiltingSensitive() {
		// The default is 5 when never set, midway to sensiStepMax.
		return PlayerPrefs.HasKey("SettingSensitive") ? PlayerPrefs.GetInt("SettingSensitive") : 5;
	}

	public void SetTiltingSensitive(int sensitive) {
		PlayerPrefs.SetInt("SettingSensitive", sensitive);
	}

	public void SetLanguage(Locale newLocale) {
		locale = newLocale;
		LoadText();
	}

	/// <summary>
	/// Reads the table Text/(locale): one key=value a line.
	/// </summary>
	public void LoadText() {
		texts.Clear();
		// The asset is named by the enum, such as Text/KR, and must exist, or table.text throws.
		TextAsset table = Resources.Load("Text/" + locale) as TextAsset;
		foreach(string line in table.text.Split('\n')) {
			int split = line.IndexOf('=');
			if(split > 0) {
				// A line with no '=' or a leading '=' is skipped, and a later duplicate key wins.
				// Only the first '=' splits, so "a=b=c" gives key a, value "b=c". TrimEnd handles
				// CRLF files.
				texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
			}
		}
	}

	/// <summary>
	/// The text of the key in the current language, or the key itself when the table lacks it.
	/// </summary>
	public string GetTextKey(string key) {
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	public void BannerOn() {
		banner.SetActive(!isAdFree);
	}

	public void BannerOff() {
		banner.SetActive(false);
	}

	public void PlayRandomBGM() {
		// The int Range excludes its maximum, so Range(1, 3) picks bgm_01 or bgm_02.
		bgmSource.clip = Resources.Load("Sound/bgm_0" + Random.Range(1, bgmCount + 1)) as AudioClip;
		SetBGMMute();
		bgmSource.Play();
	}

	public void SetBGMMute() {
		// Any value but 1, including unset, mutes.
		bgmSource.mute = PlayerPrefs.GetInt("SettingBGM") != 1;
	}

	private void LoadPlayerData() {
		// PlayerCoin marks a saved player; without it, a fresh player is made and saved.
		if(!PlayerPrefs.HasKey("PlayerCoin")) {
			ResetPlayer();
			return;
		}
		playerData = new PlayerData();
		playerData.coin = PlayerPrefs.GetInt("PlayerCoin");
		playerData.key = PlayerPrefs.GetInt("PlayerKey");
		playerData.goldKey = PlayerPrefs.GetInt("PlayerGoldKey");
		playerData.flag = PlayerPrefs.GetInt("PlayerFlag");
		for(int i = 0; i < playerData.carItemEndTime.Length; i++) {
			// Keys PlayerCarItem0 to PlayerCarItem2 follow CarItemType order.
			playerData.carItemEndTime[i] = PlayerPrefs.GetInt("PlayerCarItem" + i);
		}
	}

	public void SavePlayerData() {
		PlayerPrefs.SetInt("PlayerCoin", playerData.coin);
		PlayerPrefs.SetInt("PlayerKey", playerData.key);
		PlayerPrefs.SetInt("PlayerGoldKey", playerData.goldKey);
		PlayerPrefs.SetInt("PlayerFlag", playerData.flag);
		for(int i = 0; i < playerData.carItemEndTime.Length; i++) {
			PlayerPrefs.SetInt("PlayerCarItem" + i, playerData.carItemEndTime[i]);
		}
	}

	private void ResetPlayer() {
		playerData = new PlayerData();
		// A new player has 1000 coins, full keys, flag 0 and no running items.
		playerData.coin = 1000;
		playerData.key = maxKey;
		SavePlayerData();
	}

	public void TestResetPlayer() {
		ResetPlayer();
		MainManager.Instance.UpdatePlayerInfo();
	}

	/// <summary>
	/// Spends coins, or refuses with a message and spends nothing when the player has too few.
	/// </summary>
	public bool UseCoin(int coin) {
		if(playerData.coin < coin) {
			UIManager.Instance.OpenMessage(GetTextKey("not_enough_coin"));
			return false;
		}
		playerData.coin -= coin;
		SavePlayerData();
		return true;
	}

	public void ChargeCoin(int coin) {
		playerData.coin += coin;
		SavePlayerData();
	}

	/// <summary>
	/// An amount of 0 is one gold key; other amounts fill the keys up to at most maxKey.
	/// </summary>
	public void ChargeKey(int amount) {
		if(amount == 0) {
			playerData.goldKey++;
		} else {
			// For example, key 3 plus 5 with maxKey 5 gives 5.
			playerData.key = System.Math.Min(maxKey, playerData.key + amount);
		}
		SavePlayerData();
	}

	public void ChargeCarItem(CarItemType type, int seconds) {
		// Overwrites any running time rather than extending it: now 1,000,000 plus 1800 gives
		// 1,001,800.
		playerData.carItemEndTime[(int)type] = (int)GetCurrentTime() + seconds;
		SavePlayerData();
	}

	public bool CheckCarItemEnable(CarItemType type) {
		return playerData.carItemEndTime[(int)type] > GetCurrentTime();
	}

	public bool isCoinBonus {
		// An unset finish time reads 0, so there is no bonus.
		get { return PlayerPrefs.GetInt("ShopBonusFinishTime") > GetCurrentTime(); }
	}

	/// <summary>
	/// Unix time in seconds.
	/// </summary>
	public long GetCurrentTime() {
		return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public string GetHourSecString(int seconds) {
		// For example, 3725 gives "01:02:05".
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
	}

	public void SuccessBuyCoin(ShopCoinData data) {
		// coin_02 during a bonus charges 5500 + 550 = 6050.
		ChargeCoin(data.coin + (isCoinBonus ? data.bonus : 0));
	}
}
