using UnityEngine;

/// <summary>
/// A message with one button (MESSAGE) or two (MESSAGE_CONFIRM). A button closes the message
/// first, then calls its callback.
/// </summary>
public class PopupMessage : Popup {
	public UILabel messageLabel;
	public UILabel okButton;
	public UILabel cancelButton;
	private MessageConfirmCallback okCallback;
	private MessageConfirmCallback cancelCallback;

	public void SetMessage(string message, PopupType popupType, MessageConfirmCallback callback, MessageConfirmCallback callback2, string btn1Label, string btn2Label) {
		messageLabel.text = message;
		okCallback = callback;
		cancelCallback = callback2;
		okButton.text = string.IsNullOrEmpty(btn1Label) ? GameManager.Instance.GetTextKey("ok") : btn1Label;
		cancelButton.text = string.IsNullOrEmpty(btn2Label) ? GameManager.Instance.GetTextKey("cancel") : btn2Label;
		cancelButton.gameObject.SetActive(popupType == PopupType.MESSAGE_CONFIRM);
	}

	public void OnOk() {
		Close();
		if(okCallback != null) {
			okCallback();
		}
	}

	public void OnCancel() {
		Close();
		if(cancelCallback != null) {
			cancelCallback();
		}
	}
}
