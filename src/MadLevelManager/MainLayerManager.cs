/*
 * Handles the level scene's buttons and back key, with the shared Commondata flags acting as the
 * pause gate. Each handler first checks game_is_pause, game_is_end and the BubbleManager guide,
 * finger or fired state. It then sets game_is_pause and either opens a popup or forwards the call
 * to BubbleManager. A bubble swap or special shot starts a 0.3-second timer in Update that lifts
 * the pause and hides the ad view. Start also initializes ads where they are supported and unloads
 * unused assets after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

namespace MadLevelManager
{
	public class MainLayerManager : MonoBehaviour
	{
		public bool bgein_time = false;
		float time_add = 0f;

		public AudioClip btn_click;

		public BubbleManager bullemanage;

		public Sprite[] music_image;
		public Sprite[] sound_image;

		// Use this for initialization
		void Start ()
		{
			Commondata.isNext = false;

			StartCoroutine (WaitForTime (2f));

			if (Advertisement.isSupported && !Advertisement.isInitialized) {  
				Advertisement.Initialize (Advertisement.gameId, false);
			}
		}

		private IEnumerator WaitForTime (float delay)
		{
			yield return new WaitForSeconds (delay);
			Resources.UnloadUnusedAssets ();
		}

		void Update ()
		{
			// ExchangeBull and ExchangeShootBull set bgein_time. Once 0.3 s of frame time has
			// built up, the pause those handlers set is lifted, so input is blocked only while the
			// swap runs.
			if (bgein_time == true) {
				time_add += Time.deltaTime;

				if (time_add >= 0.3f) {
					bgein_time = false;
					time_add = 0f;
					Commondata.game_is_pause = false;
					bullemanage.DestroyAdsView ();
				}
			}

			//Button back android work
			if (Input.GetKey (KeyCode.Escape)) {
				// GetKey stays true on every frame the key is held. Setting game_is_pause before
				// AlertPopup is spawned makes the next frames return here, so only one popup
				// opens.
				if (Commondata.game_is_pause || Commondata.game_is_end) {
					return;
				}
				if (bullemanage.isGuide || bullemanage.isFingerTouch) {
					return;
				}
				Commondata.game_is_pause = true;
				Singleton<GameDataManager>.Instance.SpawnPanel ("AlertPopup");
			}

		}

		//暂停面板控制
		public void gamepause ()
		{
			if (bullemanage.isFingerTouch || bullemanage.isGuide)
				return;

			if (Commondata.game_is_pause || Commondata.game_is_end) {
				return;
			}

			// Even levels show an interstitial unless isAdsShowed is already set. Odd levels use
			// BubbleManager's own ad view. For example, level 4 shows an interstitial and level 5
			// calls showAds.
			if (Commondata.level_number % 2 == 0) {
				if (Commondata.isAdsShowed == false) {
					Singleton<AdsManager>.Instance.ShowInterstitialAd ();
				}
			} else {
				bullemanage.showAds ();
			}
			Commondata.game_is_pause = true;
			Singleton<AudioManager>.Instance.PlaySound (btn_click);
			Singleton<GameDataManager>.Instance.SpawnPanel ("PausePopup");
		}

		//退出游戏
		public void gameExitBack ()
		{
			Singleton<AudioManager>.Instance.PlaySound (btn_click);
			Singleton<AudioManager>.Instance.stopMusic ();
			bullemanage.DestroyAdsView ();
			SceneManager.LoadScene ("MainMenuScene");


		}

		public void NoLifeOk ()
		{
			Singleton<AudioManager>.Instance.PlaySound (btn_click);
			bullemanage.DestroyAdsView ();
			SceneManager.LoadScene ("MainMenuScene");

		}

		//交换炮筒当中的泡泡
		public void ExchangeBull ()
		{
			Singleton<AudioManager>.Instance.PlaySound (btn_click);

			// The click sound plays first, so it is heard even when the swap is refused.
			if (Commondata.game_is_pause || bullemanage._fired) {
				return;
			}
			bgein_time = true;//背景设置
			Commondata.game_is_pause = true;
			bullemanage.ExchangeBull ();
		}

		//换炸弹或炸弹
		public void ExchangeShootBull (int tag)
		{
			if (bullemanage.isGuide || bullemanage._fired) {
				return;
			}

			Singleton<AudioManager>.Instance.PlaySound (btn_click);

			if (Commondata.game_is_pause) {
				return;
			}

			// The pause is set before the stock check. On the shop-popup path bgein_time is not
			// started, so nothing in this class clears the pause.
			Commondata.game_is_pause = true;
			int stock = 0;
			int numCoin = Singleton<GameDataManager>.Instance.getCoinCountNumber();

			// Tag 11 spends stock from getNumCleanBull and tag 12 from getNumClourBull. When the
			// stock is zero or below, the item shop opens instead.
			if (tag == 11) {
				stock = Singleton<GameDataManager>.Instance.getNumCleanBull ();
				if (stock <= 0)//数量不足
				{
					Singleton<GameDataManager>.Instance.SpawnPanel ("ItemShopPopup");

				} else {
					bgein_time = true;//background 
					bullemanage.ExchangeShootBull (tag);
				}
			} else if (tag == 12) {
				stock = Singleton<GameDataManager>.Instance.getNumClourBull ();
				if (stock <= 0)//数量不足
				{
					Singleton<GameDataManager>.Instance.SpawnPanel ("ItemShopPopup");
				} else {
					bgein_time = true;//background 
					bullemanage.ExchangeShootBull (tag);
				}
			}
		}

		public void Close_panel (GameObject panel)
		{
			Singleton<AudioManager>.Instance.PlaySound (btn_click);
			panel.SetActive (false);
		}

		public void ExitLikePet ()
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.pet.mania.puzzle");

		}

		public void LoadNextLevel ()
		{
			// The shared level number is advanced before BubbleManager.LoadNextLevel runs, so it
			// already names the next level.
			Commondata.level_number++;
			bullemanage.LoadNextLevel ();
		}

		public void GooglePlusBtnClicked ()
		{
			AndroidSocialGate.StartShareIntent ("Share", "I found a Cool Bubble Game,the link is " + Commondata.googleShareUrl + ", I was on " + (Singleton<GameDataManager>.Instance.getLevelNumber() + 1) + " Stage. Wish play with you.Come join me!", "com.google.android.apps.plus");
		}

		void OnDestroy ()
		{
			bullemanage = null;
		}
	}
}
