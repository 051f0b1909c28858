using UnityEngine;

/// <summary>
/// The job types: with a select button when choosing one, without when only viewing them.
/// </summary>
public class PopupJobSelect : Popup {
	public GameObject selectButton;

	public void SetSelect() {
		selectButton.SetActive(true);
	}

	public void SetView() {
		selectButton.SetActive(false);
	}
}
