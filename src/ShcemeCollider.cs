/*
 * Reacts to bubbles hitting this obstacle. A shot bubble is marked as collided, its rebound is
 * stored on BubbleManager and a clip plays. A grid bubble of Type3 to Type10 is removed from the
 * grid.
 */
using UnityEngine;
using System;

public class ShcemeCollider : MonoBehaviour
{
    GameObject control;
    BubbleManager bullManager;
    Vector3 setPointTemp = new Vector3(0, 0, 0);
    public AudioClip bomb;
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
        {
            col_b.isCollision = true;
            ContactPoint2D point = col.contacts[0];
            setPointTemp.Set(point.point.x,point.point.y,0);
            // The travel vector from BouncePosition to the contact point is mirrored about the
            // contact normal.
            bullManager.PositionOfCollider = Vector2.Reflect(setPointTemp - bullManager.BouncePosition, -point.normal);
            Singleton<AudioManager>.Instance.PlaySound(bomb);
            return;
        }
        // The range follows the declaration order of Bubble.Type, so reordering that enum changes
        // which bubbles this removes.
        if (col_b.type >= Bubble.Type.Type3 && col_b.type <= Bubble.Type.Type10)
        {
            col_b.BeginRemove(0.01f, bullManager.boom0);
            bullManager._grid.Remove(col_b.row, col_b.col);
            bullManager.OnUnlink();
        }
    }
}
