/*
 * Handles shot bubbles striking the windmill. It marks the bubble as collided, stores the
 * reflected bounce direction in BubbleManager.PositionOfCollider and plays the bomb clip, while
 * other bubbles pass without effect.
 */
using UnityEngine;

public class WindmillControl : MonoBehaviour
{

    GameObject control;
    BubbleManager bullManager;
    Vector3 setPointTemp;
    public AudioClip bomb;
    public GameObject child;
    // Use this for initialization
    void Start()
    {
        control = GameObject.Find("Controller");
        bullManager = control.GetComponent<BubbleManager>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Bubble col_b = col.gameObject.GetComponent<Bubble>();
        if (col.gameObject == null || col_b == null) { return; }
        if (col_b.isShooter)
        { col_b.isCollision = true;
        ContactPoint2D point = col.contacts[0];
        setPointTemp.Set(point.point.x, point.point.y, 0);
        // Subtracting BouncePosition first turns the contact point into the travel vector that
        // Reflect mirrors.
        setPointTemp -= bullManager.BouncePosition;
        bullManager.PositionOfCollider = Vector2.Reflect(setPointTemp,-point.normal);
        Singleton<AudioManager>.Instance.PlaySound(bomb);
        return;
        }
    }
   
}
