/*
 * Shows a car's name from the CarData handed to SetData.
 */
using UnityEngine;

public class PopupCarInfo : Popup {
	public UILabel carNameLabel;

	public void SetData(CarData data) {
		carNameLabel.text = data.name;
	}
}
