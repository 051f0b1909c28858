using UnityEngine;

/// <summary>
/// One line of the shop's list. A tap hands its item to the current shop.
/// </summary>
public class ShopListItem : MonoBehaviour {
	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel priceLabel;
	public UILabel bonusLabel;
	private ShopItemData data;

	public void SetData(ShopItemData data) {
		this.data = data;
		iconSprite.spriteName = data.spriteName;
		nameLabel.text = data.name;
		descLabel.text = data.desc;
		priceLabel.text = data.cashStr;
		bonusLabel.text = "+" + data.bonus;
		bonusLabel.gameObject.SetActive(data.bonus > 0);
	}

	public void OnClick() {
		UIManager.Instance.GetCurrentPopup().GetComponent<PopupShop>().BuyItem(data);
	}
}
