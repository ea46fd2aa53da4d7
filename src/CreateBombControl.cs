/*
 * Drives a three-stage charge display around a rotating Center. Each CreateBombStart call made
 * while the object is on screen turns Center a further 60 degrees clockwise and plays one of three
 * "ball_98_ani" clips forward, in the order up, right, left. The fourth call plays all three clips
 * backward, resets the count and has the BubbleManager (found by the "BallController" tag) give
 * bomb bubbles at UP, Left and Right. HitCreate steps one stage back when the hit is at selfIndex;
 * any other hit advances like CreateBombStart. shootCount and rotateAngle are the state both paths
 * share.
 */
using DG.Tweening;
using UnityEngine;

public class CreateBombControl : MonoBehaviour
{
    public Animation UpAni;
    public Animation LeftAni;
    public Animation RightAni;

    public Transform UP;
    public Transform Left;
    public Transform Right;
    public Transform Center;

    private Vector3 SetVec;
    /// <summary>
    /// Stays false until OnBecameVisible, so calls made before the object is first seen do nothing.
    /// </summary>
    private bool CanCreateBomb = false;
    private int shootCount = 0;
    /// <summary>
    /// Kept between -300 and 300 in steps of 60. Reaching -360 or 360 wraps it back to 0.
    /// </summary>
    private int rotateAngle = 0;
    BubbleManager manager;

    public Index selfIndex;

    void Start()
    {
        GameObject controller = GameObject.FindGameObjectWithTag("BallController");
        if (controller)
        {
            manager = controller.GetComponent<BubbleManager>();
        }
    }

    void OnBecameVisible()
    {
        // Becoming visible again restarts the charge from empty.
        shootCount = 0;
        CanCreateBomb = true;
    }

    void OnBecameInvisible()
    {
        CanCreateBomb = false;
    }

    public void CreateBombStart()
    {
        if (CanCreateBomb)
        {
            // Example: 0, -60, -120, -180, -240, -300, then -360 wraps to 0.
            rotateAngle -= 60;
            if (rotateAngle == -360)
            {
                rotateAngle = 0;
            }
            SetVec.Set(0, 0, rotateAngle);
            Center.DOLocalRotate(SetVec, 0.2f, RotateMode.Fast).SetAutoKill();

            shootCount++;
            // Stages 1 to 3 each open one more part, in the order up, right, left.
            if (shootCount == 1)
            {
                UpAni["ball_98_ani"].speed = 1;
                UpAni.Play();
            }
            else if (shootCount == 2)
            {
                RightAni["ball_98_ani"].speed = 1;
                RightAni.Play();
            }
            else if (shootCount == 3)
            {
                LeftAni["ball_98_ani"].speed = 1;
                LeftAni.Play();
            }
            else if (shootCount == 4)
            {
                // This turn goes 180 past rotateAngle but is not saved. For example, with
                // rotateAngle at -240 the target is -60. The next step still counts from -240.
                SetVec.Set(0, 0, rotateAngle + 180);
                Center.DOLocalRotate(SetVec, 0.2f, RotateMode.Fast).SetAutoKill();
                UpAni["ball_98_ani"].speed = -1;
                UpAni.Play();
                RightAni["ball_98_ani"].speed = -1;
                RightAni.Play();
                LeftAni["ball_98_ani"].speed = -1;
                LeftAni.Play();
                shootCount = 0;
                // manager stays null if no "BallController"-tagged object existed at Start.
                manager.GiveBombBubble(UP.position, Left.position, Right.position);
            }
        }
    }

    public void HitCreate(Index hitIndex)
    {
        if (hitIndex.col == selfIndex.col && hitIndex.row == selfIndex.row)
        {
            // Each branch reverses the part opened last and lowers the count by one. Nothing is
            // reversed when the count is 0.
            if (shootCount == 1)
            {
                UpAni["ball_98_ani"].speed = -1;
                UpAni.Play();
                shootCount = 0;
            }
            else if (shootCount == 2)
            {
                RightAni["ball_98_ani"].speed = -1;
                RightAni.Play();
                shootCount = 1;
            }
            else if (shootCount == 3)
            {
                LeftAni["ball_98_ani"].speed = -1;
                LeftAni.Play();
                shootCount = 2;
            }
            // This runs even when shootCount is 0 and even while the object is invisible, because
            // the undo path does not check CanCreateBomb.
            rotateAngle += 60;
            if (rotateAngle == 360)
            {
                rotateAngle = 0;
            }
            SetVec.Set(0, 0, rotateAngle);
            Center.DOLocalRotate(SetVec, 0.2f, RotateMode.Fast).SetAutoKill();
        }
        else
        {
            CreateBombStart();
        }
    }
}
