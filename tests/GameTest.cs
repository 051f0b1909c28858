using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and a new player, then loads the main page as the
/// example does.
/// </summary>
public abstract class GameTest {
	protected UIManager ui;

	protected GameTest() {
		File.Delete(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.approvePurchase = false;
		Start();
	}

	protected void Start() {
		Player.Unload();
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/main"));
		ui = UIManager.Instance;
		Player.Run(0);
	}

	protected static GameObject Current {
		get { return UIManager.Instance.GetCurrentPopup(); }
	}

	protected static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	protected static string Text(string name) {
		return Find(name).GetComponent<UILabel>().text;
	}

	protected static int MainMask {
		get { return MainManager.Instance.uiCam.eventReceiverMask; }
	}
}
