/*
 * Fills in the win popup, animates the earned stars, and handles the next-level and share buttons.
 * Start writes the level and reward texts from Commondata and starts playEffect. Update keeps the
 * score text and the cached currentScore in step with Commondata.current_Fraction. gamenext sets
 * Commondata.isNext, which Close_rete_panel in UIRatePanel checks, and then closes the popup and
 * starts the scene transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ricimi;
using Facebook.Unity;
using System;

public class UIWinPanel : MonoBehaviour {
    public SceneTransition SceneSet;
    public Popup PopSet;

    public Text CurrentLevel;

    public Text CurrentScore;

    public Text RewardedCoin;

    public AudioClip ButtonClick;
    public AudioClip StarSound;

    public Sprite StarSprite;
    public Image[] Stars;
    public float dealy = 0.2f;
    /// <summary>
    /// Last score copied by Update, which ShareButton also sends. It starts at 0.
    /// </summary>
    private float currentScore;

    private int winStarNum = 0;

    void Start () {
        CurrentLevel.text = "Level " + Commondata.level_number.ToString();
        RewardedCoin.text = "+" + Commondata.current_level_add_coin.ToString();
        winStarNum = Commondata.current_game_star;
        StartCoroutine(playEffect());
	}

    void Update()
    {
        // Rewrites the text only when the value changes, so the label follows score changes made
        // after the popup opens.
        if(currentScore != Commondata.current_Fraction)
        {
            CurrentScore.text = Commondata.current_Fraction.ToString();
            currentScore = Commondata.current_Fraction;
        }
    }

    /// <summary>
    /// Lights one star per point earned, dealy seconds apart, with a sound each. For example, 2
    /// stars set Stars[0], wait 0.2 s, then set Stars[1]. Any count other than 1 to 3, including 0,
    /// only logs.
    /// </summary>
    IEnumerator playEffect() {
        switch (winStarNum) {
            case 1:
                Stars[0].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                break;
            case 2:
                Stars[0].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                yield return new WaitForSeconds(dealy);
                Stars[1].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                break;
            case 3:
                Stars[0].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                yield return new WaitForSeconds(dealy);
                Stars[1].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                yield return new WaitForSeconds(dealy);
                Stars[2].sprite = StarSprite;
                Singleton<AudioManager>.Instance.PlaySound(StarSound);
                break;
            default:
                Debug.Log("winstar Num is error");
                break;
        }
    }
    public void gamenext()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);
        Singleton<AudioManager>.Instance.stopMusic();
        Commondata.isNext = true;
        BubbleManager manager = GameObject.FindObjectOfType<BubbleManager>();
        // The ads view is removed before the popup closes and the transition starts.
        manager.DestroyAdsView();
        
        PopSet.Close();

        SceneSet.PerformTransition();
    }
    public void ShareButton()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);

        // Users logged in to Facebook get a link share whose result is only logged. Otherwise the
        // Android share intent sends a text containing currentScore and the level number.
        if (FB.IsLoggedIn)
        {
            FB.ShareLink(
                 new Uri("https://play.google.com/store/apps/details?id=com.example.halloween.bubble"),
                Application.productName,
                "I found a Cool Halloween Game. Wish play with you. Come join me!",
                null,
                    (IShareResult result) =>
                    {
                        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
                        {
                            Debug.Log("ShareLink Error: " + result.Error);
                        }
                        else if (!string.IsNullOrEmpty(result.PostId))
                        {
                            // Print post identifier of the shared content
                            Debug.Log(result.PostId);
                        }
                        else
                        {
                            // Share succeeded without postID
                            Debug.Log("ShareLink success!");
                        }
                    });
        }
        else
        {
            AndroidSocialGate.StartShareIntent("Halloween Bubble", "I got " + currentScore.ToString() + " points in level " + Commondata.level_number.ToString()+",can you beat it.", string.Empty);
        }

    }
}
