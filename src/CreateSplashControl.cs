/*
 * Cycles three child objects as a charge display. Each CreateSplashStart call made while the
 * object is visible moves the active child from Childs[0] to Childs[1] to Childs[2]. The third
 * call shows Childs[0] again and asks the BubbleManager to give a splash bubble at this object's
 * position. HitCreate ignores hits at its own selfIndex and counts every other hit as one step.
 */
using UnityEngine;

public class CreateSplashControl : MonoBehaviour
{
    public GameObject[] Childs;

    private bool CanCreateSplash = false;
    private int shootCount = 0;
    BubbleManager manager;

    public Index selfIndex;

    // Use this for initialization
    void Start()
    {
        GameObject controller = GameObject.FindGameObjectWithTag("BallController");
        if (controller)
        {
            manager = controller.GetComponent<BubbleManager>();
        }

        // Childs must hold at least three entries. Only the first is turned on here, which matches
        // a count of 0.
        Childs[0].SetActive(true);
        shootCount = 0;
    }

    void OnBecameVisible()
    {
        CanCreateSplash = true;
    }

    void OnBecameInvisible()
    {
        CanCreateSplash = false;
    }

    public void CreateSplashStart()
    {
        if (CanCreateSplash)
        {
            shootCount++;
            if (shootCount == 1)
            {
                Childs[0].SetActive(false);
                Childs[1].SetActive(true);
            }
            else if (shootCount == 2)
            {
                Childs[1].SetActive(false);
                Childs[2].SetActive(true);
            }
            else if (shootCount == 3)
            {
                // Resetting to 0 here makes the cycle restart at stage 1 on the next call.
                shootCount = 0;
                Childs[0].SetActive(true);
                Childs[2].SetActive(false);
                manager.GiveSplashBubble(transform.position);
            }
        }
    }

    public void HitCreate(Index hitIndex)
    {
        if (hitIndex.col == selfIndex.col && hitIndex.row == selfIndex.row)
        {
            // A hit on this bubble's own cell neither advances nor undoes the count.
            return;
        }
        else
        {
            CreateSplashStart();
        }
    }
}
