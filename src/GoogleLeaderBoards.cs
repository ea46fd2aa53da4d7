/*
 * Loads Google Play leaderboards when enabled and opens their UI on request.
 */
using UnityEngine;

public class GoogleLeaderBoards : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		GooglePlayManager.Instance.LoadLeaderBoards();
	}
	

	public void ShowGoogleLoaderBoards(){
		GooglePlayManager.Instance.ShowLeaderBoardsUI ();
        SA_StatusBar.text = "Showing Leader Boards UI";
    }
}
