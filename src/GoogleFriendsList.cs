/*
 * Fills a UI grid with the player's Google Play friends. Enabling clears the old rows and requests
 * the friend list. When the list arrives, one row is made from friendPre for each friend whose
 * player data is found, and the friend count is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleFriendsList : MonoBehaviour {
	public GameObject friendPre;
	public UILabel friendNumber;
	public GameObject GridSet;
	public UIGrid GridSet2;
	List<string> FriendsList; 
	// Use this for initialization
	void OnEnable () {
		// Removing before adding keeps a single subscription across repeated enables.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
		GooglePlayManager.ActionFriendsListLoaded += OnFriendListLoaded;
		GooglePlayManager.Instance.LoadFriends();

		// GetComponentsInChildren includes GridSet itself, so it is skipped; every descendant
		// below it is destroyed.
		Transform[] GridSetChilds = GridSet.GetComponentsInChildren<Transform> ();
		foreach (Transform child in GridSetChilds) {
			if(child != GridSet.transform) {
				Destroy (child.gameObject);
			}
		}
	}

	void OnDestroy() {
		if(!GooglePlayConnection.IsDestroyed) {
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}

		if(!GooglePlayManager.IsDestroyed) {
			GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
		}
	}


	private void OnFriendListLoaded(GooglePlayResult result) {
		// The grid is turned off while rows are added and turned back on after the loop.
		GridSet2.enabled = false;
		// This handler runs once; the next enable subscribes it again.
		GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
		FriendsList = GooglePlayManager.Instance.friendsList;
        // The count includes friends whose player data is missing and who get no row.
        friendNumber.text = FriendsList.Count.ToString();

        for (int i = 0; i < FriendsList.Count; i++)
        {
            string id = FriendsList[i];
            
            GooglePlayerTemplate player = GooglePlayManager.Instance.GetPlayerById(id);
            if (player != null)
            {

				GameObject friendItem = Instantiate (friendPre,Vector3.zero,friendPre.transform.rotation);
				friendItem.transform.parent = GridSet.transform;
				friendItem.transform.localPosition = Vector3.zero;
				friendItem.transform.localScale = Vector3.one;
				friendItem.SetActive (true);
				UILabel Number = friendItem.transform.Find ("Number").GetComponent<UILabel> ();
				UITexture Icon = friendItem.transform.Find ("Icon").GetComponent<UITexture> ();
				UILabel Name = friendItem.transform.Find ("name").GetComponent<UILabel> ();
				// Numbers follow the list position, so if the second friend has no player data the
				// rows read 1, 3.
				Number.text = (i + 1).ToString();
				Name.text = player.name;

                // Keeps the prefab's texture when no icon is loaded.
                if (player.hasIconImage && (player.icon != null))
                {
                    Icon.mainTexture = player.icon;
                }

                
            }
		}
		GridSet2.enabled = true;
	}
				


	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
	}
}
