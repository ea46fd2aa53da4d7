/*
 * Turns a rotating bubble board toward a shot and clears bubbles that the turn carries off the
 * board or into other bubbles. RotateMove stores the bounds and grid and sets a target rotation.
 * While costCoin and moveModeAlive are set and addType is 1, Update eases toward that target each
 * frame and checks every cell after each step. A removed bubble returns to the pool or is
 * destroyed, and then one of two sibling components removes bubbles left unattached. Reset snaps
 * the board back to no rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;
using DG.Tweening;

/// <summary>
/// 滚动关卡
/// </summary>
public class RoundedMoveLevel : MonoBehaviour {
  
    private Vector3 ballPos;
    private float angle;
    private Quaternion newRot;
    private LBRect _boundRect;
    private BubbleGrid _grid;
    /// <summary>
    /// Grid handed in by RotateMove. Update reads and clears its cells.
    /// </summary>
    private MoveBubbleGrid boxGrid;
    
    private BubbleManager bubble_manager;
    private GameObject controller;
    private CreateMesh createMesh;
    private MoveRotateControl moveControl;

    private SpawnPool ballPool;

    void Start( )
    {
        controller = GameObject.Find("Controller");
        // Needs a scene object named Controller that carries a BubbleManager. If Find returns
        // null, this line throws.
        bubble_manager = controller.GetComponent<BubbleManager>();
        newRot = Quaternion.identity;

        createMesh = base.gameObject.GetComponent<CreateMesh>();
        moveControl = base.gameObject.GetComponent<MoveRotateControl>();

        ballPool = PoolManager.Pools["poolBall"];
    }

    public void RotateMove(Vector3 _dir, Vector3 _ballPos, LBRect temp_boundRect, MoveBubbleGrid temp_grid)
    {
        _boundRect = temp_boundRect;
        boxGrid = temp_grid;

        // Vector2.Angle ignores z and is unsigned, from 0 to 180, and half of it becomes the turn.
        // Perpendicular vectors give 90, so 45 degrees, which is made negative when the board
        // centre is left of the ball.
        angle = Vector2.Angle((_dir - _ballPos), (_ballPos - transform.position)) / 2;
        if (transform.position.x < _ballPos.x)
            angle = angle * -1f;

        // Added on top of the current rotation, so turns from successive shots build up.
        newRot = transform.rotation * Quaternion.AngleAxis(angle, Vector3.back);
    }

    void Update()
    {
        if (!bubble_manager.costCoin)
            return;

        if (Commondata.moveModeAlive == false)
            return;

        if (Commondata.current_game_addType == 1 && transform.rotation != newRot)
        {
            // Lerping by twice deltaTime covers a fraction of the remaining turn each frame and
            // slows near the end. Unity's approximate quaternion equality stops the easing once
            // the rotation is close enough.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime * 2f);
            // boxGrid stays null until the first RotateMove, so before then only the rotation
            // runs.
            if (boxGrid != null)
            {
                for (int i = 0; i < G.moverows; ++i)
                {
                    for (int j = 0; j < G.movecols; ++j)
                    {
                        Bubble b = boxGrid.Get(i, j);
                        if (b != null && Commondata.current_game_addType == 1)
                        {
                            // A bubble is off the board when it lies within one radius of the
                            // right or left bound or beyond it, or below the negated top bound.
                            if (b.transform.position.x > _boundRect.right - G.radius || b.transform.position.x < _boundRect.left + G.radius || b.transform.position.y < -(_boundRect.top))
                            {
                                // The cell is cleared before the ball is despawned and before the
                                // unlinked pass, so the grid no longer lists this bubble.
                                boxGrid.Remove(new Index(i, j));
                                bubble_manager.createEffect(G.effect_boom2, b.transform.position);
                                // Pooled balls go back to poolBall under its transform. All other
                                // bubbles are destroyed.
                                if (b.gameObject.tag == "poolBall")
                                {
                                    ballPool.Despawn(b.transform, ballPool.transform);
                                }
                                else
                                {
                                    Destroy(b.gameObject);
                                }

                                List<Index> unlinked;
                                if (Commondata.current_game_addType == 1)
                                {
                                    // After a removal, bubbles left unattached are found and
                                    // removed as well.
                                    unlinked = moveControl.GetUnlinkedRotate();
                                    moveControl.RemoveBubbles(unlinked, MoveRotateControl.RemoveType.UnlinkRemoval);
                                }
                                else
                                {
                                    unlinked = createMesh.GetUnlinkedRotate();
                                    createMesh.RemoveBubbles(unlinked, CreateMesh.RemoveType.UnlinkRemoval);
                                }
                                continue;
                            }
                        }

                        // Only a bubble still on the board gets the overlap test: one removed above
                        // has gone on to the next cell.
                        if (b)
                        {
                            // Color15 bubbles are never removed by the overlap test.
                            if (b.type != Bubble.Type.Color15)
                            {
                                bool colliding;
                                if (Commondata.current_game_addType == 1)
                                {
                                    colliding = moveControl.IsCollidingOthers(b.transform.position, 0.95f);
                                }
                                else
                                {
                                    colliding = createMesh.IsCollidingOthers(b.transform.position, 0.95f);
                                }

                                if (colliding)
                                {
                                    // The effect is placed before the ball is despawned, while its
                                    // position is still where the overlap happened.
                                    bubble_manager.createEffect(G.effect_boom2, b.transform.position);
                                    boxGrid.Remove(new Index(i, j));

                                    if (b.gameObject.tag == "poolBall")
                                    {
                                        ballPool.Despawn(b.transform, ballPool.transform);
                                    }
                                    else
                                    {
                                        Destroy(b.gameObject);
                                    }

                                    List<Index> unlinked;
                                    if (Commondata.current_game_addType == 1)
                                    {
                                        unlinked = moveControl.GetUnlinkedRotate();
                                        moveControl.RemoveBubbles(unlinked, MoveRotateControl.RemoveType.UnlinkRemoval);
                                    }
                                    else
                                    {
                                        unlinked = createMesh.GetUnlinkedRotate();
                                        createMesh.RemoveBubbles(unlinked, CreateMesh.RemoveType.UnlinkRemoval);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Setting newRot and the rotation to the same identity stops Update's easing at once. Unity
    /// also calls a method named Reset on a component when it is reset in the editor.
    /// </summary>
    public void Reset()
    {
        newRot = Quaternion.identity;
        transform.rotation = Quaternion.identity;
        angle = 0;
    }
}
