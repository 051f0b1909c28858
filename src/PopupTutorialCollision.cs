/*
 * Shows the tutorial page number handed to SetIndex as text.
 */
using UnityEngine;

public class PopupTutorialCollision : Popup {
	public UILabel pageLabel;

	public void SetIndex(int index) {
		pageLabel.text = index.ToString();
	}
}
