/*
 * Plays the win-screen star animations with one sound per star. Update polls
 * Commondata.UI_win_isvisble, reads the star count, starts playEffect and clears the flag so each
 * win plays only once. playEffect shows 1 to 3 stars from left to right, waiting dealy seconds
 * between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class winStarEffect : MonoBehaviour {
    
    public GameObject winStarLeft;
    public GameObject winStarMiddle;
    public GameObject winStarRight;

    private int winStarNum;

    /// <summary>
    /// Seconds between one star and the next; with 3 stars and 0.5, the last star starts 1 second
    /// after the first.
    /// </summary>
    public float dealy;

    public AudioClip one1;

    public AudioClip one2;

    public AudioClip one3;
    
    Animation starLeft;
    Animation starMiddle;
    Animation starRight;

    void Start () {
        starLeft = winStarLeft.GetComponent<Animation>();
        starMiddle = winStarMiddle.GetComponent<Animation>();
        starRight = winStarRight.GetComponent<Animation>();
    }
	
	// Update is called once per frame
	void Update () {

        // Clearing the flag in the same frame keeps the coroutine from starting again every frame.
        if (Commondata.UI_win_isvisble)
        {
            winStarNum = Commondata.current_game_star;

            StartCoroutine(playEffect());

            Commondata.UI_win_isvisble = false;
        }
    }

    IEnumerator playEffect()
    {
        switch (winStarNum)
        {
            case 1:
                starLeft.Play();
                AudioManager.Instance.PlaySound(one1);
              
                break;
            case 2:
                starLeft.Play();
                AudioManager.Instance.PlaySound(one1);
                yield return new WaitForSeconds(dealy);
                starMiddle.Play();
                AudioManager.Instance.PlaySound(one2);
              
                break;
            case 3:
                starLeft.Play();
                AudioManager.Instance.PlaySound(one1);
                yield return new WaitForSeconds(dealy);
                starMiddle.Play();
                AudioManager.Instance.PlaySound(one2);
                yield return new WaitForSeconds(dealy);
                starRight.Play();
                AudioManager.Instance.PlaySound(one3);
              
                break;
            // Star counts outside 1 to 3 play nothing and only log a message.
            default:
                Debug.Log("winstar Num is error");
                break;
        }
    }
}
