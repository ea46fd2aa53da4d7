using UnityEngine;

/// <summary>
/// Holds the friend rank panel reference. OnEnable does no work.
/// </summary>
public class FriendsRankStatus : MonoBehaviour {
	public GameObject FriendRankPanel;
	// Use this for initialization
	void OnEnable () {

	}
}
