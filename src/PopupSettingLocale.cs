using UnityEngine;

/// <summary>
/// The flag chooser: steps through the LocaleKey flags; confirming saves the flag to the player.
/// </summary>
public class PopupSettingLocale : Popup {
	public UISprite flagSprite;
	private int flag;

	public void SetFlag() {
		flag = GameManager.Instance.playerData.flag;
		flagSprite.spriteName = ((LocaleKey)flag).ToString();
	}

	public void OnNext() {
		flag = (flag + 1) % System.Enum.GetValues(typeof(LocaleKey)).Length;
		flagSprite.spriteName = ((LocaleKey)flag).ToString();
	}

	public void OnPrev() {
		int count = System.Enum.GetValues(typeof(LocaleKey)).Length;
		flag = (flag + count - 1) % count;
		flagSprite.spriteName = ((LocaleKey)flag).ToString();
	}

	public void OnConfirm() {
		GameManager.Instance.playerData.flag = flag;
		GameManager.Instance.SavePlayerData();
		Close();
	}
}
