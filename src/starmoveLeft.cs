/*
 * Flies a star along its DOTweenPath while it scales up to 1 and then back down to 0.28, taking
 * one second for each step. It then lights star image 1 on the BubbleManager, plays a sound and
 * destroys the parent object. Start finds the manager through the "BallController" tag.
 */
using UnityEngine;
using DG.Tweening;

public class starmoveLeft : MonoBehaviour
{

    public DOTweenPath myTween;

    public GameObject parent;

    BubbleManager BubleManager;
    Vector3 setVector;

    void Start()
    {
        GameObject controll = GameObject.FindGameObjectWithTag ("BallController");

        if(controll!=null){
            BubleManager = controll.GetComponent<BubbleManager>();
        }

        itweenMoveToLeft();

        Singleton<AudioManager>.Instance.PlaySound(BubleManager.mainscenegetstar);
    }

    void itweenMoveToLeft()
    {
        myTween.DOPlay();
        setVector.Set(1, 1, 1);
        // The two scale steps are chained through OnComplete, so complete runs about two seconds
        // after Start, timed by the scaling rather than by the path.
        transform.DOScale(setVector, 1).SetEase(Ease.InOutSine).OnComplete(scaleComplete);
    }

    void scaleComplete()
    {
        setVector.Set(0.28f, 0.28f, 0.28f);
        transform.DOScale(setVector, 1).SetEase(Ease.InOutSine).OnComplete(complete);
    }

    private void complete()
    {
        BubleManager.setStarImage(1, true);
        Singleton<AudioManager>.Instance.PlaySound(BubleManager.moveToPoint);
        Destroy(parent.gameObject);
    }
}
