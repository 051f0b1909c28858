/*
 * Shows a user's name from the UserData handed to SetData.
 */
using UnityEngine;

public class PopupLicense : Popup {
	public UILabel nameLabel;

	public void SetData(UserData data) {
		nameLabel.text = data.name;
	}
}
