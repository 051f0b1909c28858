/// <summary>
/// Google Play sign-in: ConnectService signs in, then closes the loading.
/// </summary>
public class GPGSManager {
	private static GPGSManager instance;

	public static GPGSManager Instance {
		get {
			if(instance == null) {
				instance = new GPGSManager();
			}
			return instance;
		}
	}

	public void ConnectService() {
		GooglePlayConnection.OnConnectionResult = OnConnectionResult;
		GooglePlayConnection.connect();
	}

	private void OnConnectionResult(bool isSuccess) {
		UIManager.Instance.CloseLoading();
	}
}
