// Stand-in for the Google Play sign-in plug-in: connect() signs in at once and reports.
using System;

public enum GPConnectionState {
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public static class GooglePlayConnection {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static Action<bool> OnConnectionResult;

	public static void connect() {
		state = GPConnectionState.STATE_CONNECTED;
		if(OnConnectionResult != null) {
			OnConnectionResult(true);
		}
	}
}
