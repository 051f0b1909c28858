using UnityEngine;

/// <summary>
/// The drive scene's manager, as far as the pop-ups use it: its UI camera and the pause.
/// </summary>
public class DriveManager : MonoBehaviour {
	private static DriveManager instance;
	public UICamera uiCam;
	public bool isPause;

	public static DriveManager Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
	}

	public void Pause(bool pause) {
		isPause = pause;
		Time.timeScale = (pause ? 0 : 1);
	}
}
