/*
 * Runs the main-menu scene. Start initializes ads, shows the banner, plays the menu music and
 * decides whether to open the rate popup. The first Start in a run only sets
 * rate_is_first_loading, so the rate check applies only on later returns to the menu. The banner
 * is hidden when the app pauses, on the back key and when leaving for the start scene, and shown
 * again on resume. The remaining handlers play the click sound, toggle panels or spawn popups
 * through GameDataManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

using Ricimi;

public class MainMenu : MonoBehaviour
{
	private string button_name;

	public GameObject FaceBookPanel;
	public GameObject GoogleFriendPanel;
	public GameObject RecoverPanel;
	public GameObject GoogleBtn;

	public AudioClip uibgclip;
	public AudioClip btn_click;

	private bool isPause = false;

	SceneTransition SceneSet;

	void Start ()
	{
		if (Advertisement.isSupported && !Advertisement.isInitialized) {  
			Advertisement.Initialize (Advertisement.gameId, false);
		}

		// BackToGameStartScene relies on a SceneTransition component on this same GameObject.
		SceneSet = GetComponent<SceneTransition>();

		Singleton<AdsManager>.Instance.ShowBanner ();

		Singleton<AudioManager>.Instance.PlayMusic (uibgclip, 0.6f);

		// Left the main menu，by click bottom left arrow button,it will trigger this Start Function()
		if (Commondata.rate_is_first_loading) {
			// All five conditions must hold. For example, saved level 20, rate pref 0, last game
			// won and a stored rate level of 10 open the popup. The stored rate level then becomes
			// 20, so coming back at level 20 does not ask again.
			if (Singleton<GameDataManager>.Instance.getLevelNumber () % 10 == 0 &&
				Singleton<GameDataManager>.Instance.getLevelNumber () >= 10 &&
				PlayerPrefs.GetInt ("rate", 0) == 0 && 
				Commondata.game_win_or_lose &&
				Singleton<GameDataManager>.Instance.GetRateLevel () != Singleton<GameDataManager>.Instance.getLevelNumber ()) {

				Singleton<GameDataManager>.Instance.SpawnPanel ("RatePopup");
				Commondata.rate_is_loading = true;
				Singleton<GameDataManager>.Instance.SetRateLevel (Singleton<GameDataManager>.Instance.getLevelNumber ());
			} else {
				Commondata.rate_is_loading = false;
			}

		} else {
			//first login
			Commondata.rate_is_first_loading = true;
		}

		StartCoroutine (WaitForTime (2f));
	}

	void OnDestroy ()
	{
		// Releases the static reference that MapBubbtonTextureChange.Awake set, so it does not
		// outlive this scene.
		MapBubbtonTextureChange.Instance = null;
	}

	private IEnumerator WaitForTime (float delay)
	{
		yield return new WaitForSeconds (delay);
		Resources.UnloadUnusedAssets ();
	}

	void OnApplicationPause (bool pause)
	{
		// Unity passes true on pause and false on resume. The banner is hidden on pause and shown
		// again on resume.
		if (!pause) {
			isPause = false;
			// Resume
			// Fires when unpaused
			Singleton<AdsManager>.Instance.ShowBanner ();
		} else {
			isPause = true;
			// Pause
			// Fires when paused
			// Destory Ad
			DestroyAdsView ();
		}
	}

	//Button back android work
	void Update ()
	{
		// The banner is hidden first, as on every other way out of this menu.
		if (Input.GetKey (KeyCode.Escape)) {
			DestroyAdsView ();
			SceneManager.LoadScene ("MainStartScene");
		}
	}

	// Close the UI panel
	public void Close_panel (GameObject panel)
	{
		Singleton<AudioManager>.Instance.PlaySound (btn_click);
		panel.SetActive (false);
	}

	//Destory
	public void DestroyAdsView ()
	{
		Singleton<AdsManager>.Instance.HideBanner ();
	}

	//邀请Faceboook上的好友
	public void FbInviteFriends ()
	{

	}

	//打开谷歌上的好友
	public void openGoogleFriendPanel ()
	{
		GoogleFriendPanel.SetActive (true);
	}

	public void closeGoogleFriendPanel ()
	{
		GoogleFriendPanel.SetActive (false);
	}

	public void closeFaceBookPanel ()
	{
		Singleton<AudioManager>.Instance.PlaySound (btn_click);
		FaceBookPanel.SetActive (false);
	}

	//打开Faceboook上的好友
	public void openFaceBookPanel ()
	{
		FaceBookPanel.SetActive (true);
	}


	public void BackToGameStartScene ()
	{
		Singleton<AudioManager>.Instance.PlaySound (btn_click);
		DestroyAdsView ();

		// The scene change itself is left to the SceneTransition component fetched in Start.
		SceneSet.PerformTransition ();

	}

	public void ShowRecoverPanel ()
	{
		RecoverPanel.SetActive (true);
	}

	public void HideRecoverPanel ()
	{
		Singleton<AudioManager>.Instance.PlaySound (btn_click);
		RecoverPanel.SetActive (false);
	}

	public void RecoverStart ()
	{
		Singleton<AudioManager>.Instance.PlaySound (btn_click);
		Singleton<UserSaveController>.Instance.RecoverSet ();
		
	}

	public void OpenLives (AudioClip clip)
	{
		Singleton<AudioManager>.Instance.PlaySound (clip);
		Singleton<GameDataManager>.Instance.SpawnPanel ("LivesPopup");
	}

	public void OpenAds (AudioClip clip)
	{
		Singleton<AudioManager>.Instance.PlaySound (clip);
		Singleton<GameDataManager>.Instance.SpawnPanel ("AdsPopup");
	}

	public void OpenQuest ()
	{
		Singleton<GameDataManager>.Instance.SpawnPanel ("QuestsPopup");
	}
}
