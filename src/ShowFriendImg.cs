/*
 * Holds a friend head-image object, loading flags and an app id string; its Update body is empty,
 * so it does nothing each frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowFriendImg : MonoBehaviour
{
	[HideInInspector]
	public bool InitFriendImgOk;//是否初始化
	public GameObject HeadImg;//好友头像基础对象
	private bool getFriendsInfo = false;//是否获取好友信息完成
	private string appid = "YOUR_FACEBOOK_APP_ID";

	void Update() { }
}
