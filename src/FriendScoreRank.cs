/*
 * Holds a rank prefab, a container and a ready flag; Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScoreRank : MonoBehaviour {

	// Use this for initialization

	public GameObject FriendScoreRankPrb;

	public bool initFriendok = false;

	public GameObject friendRankContiner;

	void Start () {

	}

}
