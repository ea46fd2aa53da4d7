/*
 * Runs the menu heart transition. startMove plays a click and the DOTweenPath. completeHeart shows
 * the heart button, hides this object, tears down the ad view, and 0.8 seconds later calls
 * showNext.
 */
using UnityEngine;
using DG.Tweening;

public class itweenpath : MonoBehaviour {

	public GameObject HeartImage;
	public GameObject PlayButton;
	public DOTweenPath myTween;

	public GameObject buttonheartobj;

	public MainMenu mainMenu;

	public AudioClip btn_click;


	public void startMove(){
		Singleton<AudioManager>.Instance.PlaySound(btn_click);
		myTween.DOPlay ();
	}

	public void completeHeart(){
		buttonheartobj.SetActive (true);
		gameObject.SetActive (false);
		mainMenu.DestroyAdsView ();
		Invoke("showNext",0.8f);
	}

	/// <summary>
	/// Destroys this object, frees unused assets, then loads MainPlayScene.
	/// </summary>
	void showNext(){
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainPlayScene");
	}

}
