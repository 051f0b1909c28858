/*
 * Shows the current record, as plain digits, on the result.
 */
using UnityEngine;

public class PopupResult : Popup {
	public UILabel recordLabel;

	public void SetData(int currentRecord) {
		recordLabel.text = currentRecord.ToString();
	}
}
