using UnityEngine;

/// <summary>
/// The main page: shows the player's coins and keys and takes touches on layer 10.
/// </summary>
public class MainManager : MonoBehaviour {
	private static MainManager instance;
	public UICamera uiCam;
	public UILabel coinLabel;
	public UILabel keyLabel;

	public static MainManager Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
		GameManager.Instance.currentLevel = CustomLevel.MAIN;
	}

	void Start() {
		UpdatePlayerInfo();
	}

	public void UpdatePlayerInfo() {
		coinLabel.text = string.Format("{0:n0}", GameManager.Instance.playerData.coin);
		keyLabel.text = GameManager.Instance.playerData.key + "/" + GameManager.Instance.maxKey;
	}

	public void SetActive(bool active) {
		uiCam.eventReceiverMask = (active ? 1024 : 0);
	}
}
