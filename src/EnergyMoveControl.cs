/*
 * While ForceEable is set, each frame collects colliders within Size of this object and marks each
 * Bubble that is not yet marked, then passes its rigidbody to ApplyForce. A body on the shooter
 * layer that is not already mid-move is captured. The field switches off, a sound plays, and the
 * body is tweened to moveCenter and then to an offset from moveUp. After that, MoveComplete gives
 * the manager a new direction (_dx and _dy) and restores the field and the _shooterEnergy flag
 * through delayed Invoke calls.
 */
using UnityEngine;
using DG.Tweening;

public class EnergyMoveControl : MonoBehaviour
{
    public enum Shape2D
    {
        Sphere,
        Raycast,
        Box
    }

    public enum ForceType2D
    {
        ForceAtPosition,
        Force,
        Torque,
        GravitationalAttraction
    }

    /// <summary>
    /// Holds at most ten results; overlaps beyond ten are not returned that frame.
    /// </summary>
    private Collider2D[] raycastHitList = new Collider2D[10];   //组合个数范围,根据情况修改
    private int raycastHitListCount;

    public bool ForceEable = false;

    public float Size;//爆炸半径
    public Transform moveCenter;
    public Transform moveUp;     //能量球移动时候的中点

    private Vector3 verSet;

    GameObject control;
    BubbleManager bullmanager;
    public bool leftTrack;

    //选择音效
    public AudioClip sound;

    // Use this for initialization
    void Start()
    {
        control = GameObject.Find("Controller");
        bullmanager = control.GetComponent<BubbleManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ForceEable)
        {
            raycastHitListCount = Physics2D.OverlapCircleNonAlloc(transform.position, Size, raycastHitList);
            for (int i = 0; i < raycastHitListCount; i++)
            {
                if (raycastHitList[i] != null)
                {
                    Bubble bb = raycastHitList[i].gameObject.GetComponent<Bubble>();
                    // Colliders without a Bubble are skipped. isCollision makes each bubble reach
                    // ApplyForce at most once per marking.
                    if (bb != null && bb.isCollision == false)
                    {
                        raycastHitList[i].gameObject.GetComponent<Bubble>().isCollision = true;
                    }
                    else
                    {
                        continue;
                    }
                    Rigidbody2D rigid = raycastHitList[i].attachedRigidbody;
                    {
                        if (rigid != null)
                        {
                            ApplyForce(rigid);
                        }
                    }
                }
            }
        }
    }

    void ApplyForce(Rigidbody2D rigid)
    {
        // isEnergyCollision keeps a shooter that is already in this move from being captured
        // again. Clearing ForceEable also stops the scan in Update.
        if (rigid.gameObject.layer == G.ShooterLayer && !bullmanager._shooter.isEnergyCollision)
        {
            Singleton<AudioManager>.Instance.PlaySound(sound);
            bullmanager._shooterEnergy = true;          
            ForceEable = false;
            bullmanager._shooter.isEnergyCollision = true;
            rigid.gameObject.transform.DOMove(moveCenter.transform.position, 0.1f).SetEase(Ease.Linear).SetAutoKill().OnComplete(() =>
            {
                MoveCenterComplete(rigid);
            });
        }
    }

    void MoveCenterComplete(Rigidbody2D rigid)
    {
        if (leftTrack)
        {
            // leftTrack sends the shooter 20 units right and 20 up of moveUp; otherwise it goes 20
            // left and 20 up.
            verSet.Set(moveUp.transform.position.x + 20, moveUp.transform.position.y + 20, moveUp.transform.position.z);
        }
        else
        {
            verSet.Set(moveUp.transform.position.x - 20, moveUp.transform.position.y + 20, moveUp.transform.position.z);
        }
        rigid.gameObject.transform.DOMove(verSet, .1f).SetEase(Ease.Linear).SetAutoKill().OnComplete(() =>
        {
            MoveComplete(rigid.gameObject);
        });
    }

    void MoveComplete(GameObject obj)
    {
        bullmanager._shooter.isEnergyCollision = false;
        if (leftTrack)
        {
            // Sideways direction follows the track, with +0.5 when leftTrack is set and -0.5
            // otherwise; the upward part is always 0.7.
            bullmanager._dx = 0.5f;
        }
        else
        {
            bullmanager._dx = -0.5f;
        }
        bullmanager._dy = 0.7f;
        // Invoke calls these methods by their string names, so renaming either method breaks them.
        // The field comes back on at 0.1 s, and _shooterEnergy clears 0.004 s later.
        Invoke("setEanbel", 0.1f);
        Invoke("setEnergyCollision", 0.104f);
    }

    void setEanbel()
    {
        ForceEable = true;
    }

    void setEnergyCollision()
    {
        bullmanager._shooterEnergy = false;
    }
}
