using UnityEngine;

/// <summary>
/// A short message that closes itself after 2 seconds.
/// </summary>
public class PopupMessageSmall : Popup {
	public UILabel messageLabel;

	public void SetMessage(string message) {
		messageLabel.text = message;
		Invoke("Close", 2f);
	}
}
