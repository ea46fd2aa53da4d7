/*
 * Signs the player in to Google Play and opens the leaderboards UI. When a connection is needed,
 * OnPlayerConnected passes the player id to UserSaveController to load the save before showing the
 * leaderboards.
 */
using UnityEngine;

public class GoogleLogin : MonoBehaviour {

    public AudioClip btn_click;

	// Use this for initialization
	void OnEnable () {
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.Instance.LoadLeaderBoards ();
		}
	}

	void OnDestroy() {
		if(!GooglePlayConnection.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		}
	}


	public void LoginGoogle() {
        AudioManager.Instance.PlaySound(btn_click);

        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.Instance.LoadLeaderBoards ();
			GooglePlayManager.Instance.ShowLeaderBoardsUI();
		} else  {
			// Removing before adding avoids a second handler when the button is tapped again
			// before connecting.
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
			GooglePlayConnection.Instance.Connect ();
		}
	}

	private void OnPlayerConnected() {
		// This handler runs once, so later connections do not repeat it.
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		Singleton<UserSaveController>.Instance.UserIDGoogle = GooglePlayManager.Instance.player.playerId;
		Singleton<UserSaveController>.Instance.GetUserData(true);
		GooglePlayManager.Instance.LoadLeaderBoards ();
		GooglePlayManager.Instance.ShowLeaderBoardsUI();
	}
}
