/*
 * In game types 4 and 7, rotates the level about its own position. Rotate turns a ball's travel
 * into a target rotation, and Update eases toward that target each frame. While it eases, every
 * bubble pushed outside the stored bound rectangle is cleared from the grid, shown with an effect,
 * and returned to the pool, removed as a laser, or destroyed; bubbles that become unlinked are
 * removed after it. The grid scan needs Rotate to have stored the grid first. Reset snaps the
 * level back to no rotation.
 */
using UnityEngine;
using PathologicalGames;

public class RoundedLevel : MonoBehaviour
{

    public static RoundedLevel Instance;

    Vector3 ballPos;

    float angle;
    Quaternion newRot;

    LBRect _boundRect;
    BubbleGrid _grid;

    BubbleManager bubble_manager;
    GameObject controller;

    SpawnPool ballPool;

    void Start()
    {
        controller = GameObject.Find("Controller");
        bubble_manager = controller.GetComponent<BubbleManager>();
        Instance = this;

        newRot = Quaternion.identity;
        ballPool = PoolManager.Pools["poolBall"];
    }

    public void Rotate(Vector3 _dir, Vector3 _ballPos, LBRect temp_boundRect, BubbleGrid temp_grid)
    {
        _boundRect = temp_boundRect;
        _grid = temp_grid;

        // The angle between the ball's travel (_dir minus ball position) and the line from the
        // level centre to the ball, divided by 3. A 90 degree angle gives a 30 degree turn.
        angle = Vector2.Angle(_dir - _ballPos, _ballPos - transform.position) / 3f;

        // When the ball is right of the centre, the sign is flipped so the level turns the other
        // way.
        if (transform.position.x < _ballPos.x)
        {
            angle *= -1;
        }

        // The turn is applied about -z on top of the current target, so successive hits add up.
        newRot = transform.rotation * Quaternion.AngleAxis(angle, Vector3.back);
    }

    void Update()
    {
        if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
        {

            // Lerp only approaches newRot, so this branch and its grid scan keep running until
            // Unity's approximate quaternion equality reports the two rotations as equal.
            if (transform.rotation != newRot)
            {
                // Each frame covers a fraction of the remaining gap equal to deltaTime times 2, so
                // the turn slows as it nears the target.
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime * 2);


                if (_grid != null)
                {
                    for (int r = 0; r < G.rows; r++)
                    {
                        for (int c = 0; c < G.cols; c++)
                        {
                            Bubble b = _grid.Get(r, c);
                            if (b != null)
                            {
                                // A bubble is out when it is within one radius of the left or
                                // right edge, above top, or below -top. The bottom limit is the
                                // top limit mirrored.
                                if (b.transform.position.x > _boundRect.right - G.radius ||
                                    b.transform.position.x < _boundRect.left + G.radius ||
                                    b.transform.position.y > _boundRect.top ||
                                    b.transform.position.y < -_boundRect.top)
                                {
                                    // The grid slot is cleared before the object is despawned,
                                    // removed or destroyed.
                                    _grid.Remove(new Index(r, c));

                                    bubble_manager.createEffect(G.effect_boom2, b.transform.position);

                                    if (b.gameObject.tag == "poolBall")
                                    {
                                        ballPool.Despawn(b.transform, ballPool.transform);
                                    }
                                    else if (b.type >= Bubble.Type.Laser1 && b.type <= Bubble.Type.Laser6)
                                    {
                                        bubble_manager.RemoveLaser(b, r, c, false);
                                    }
                                    else
                                    {
                                        Destroy(b.gameObject);
                                    }

                                    // Unlinked bubbles are collected and removed straight after
                                    // each single removal, inside the scan.
                                    System.Collections.Generic.List<Index> bubbleWillRemove = bubble_manager.GetUnlinkedRotate();
                                    bubble_manager.RemoveBubbles(bubbleWillRemove, BubbleManager.RemoveType.UnlinkRemoval);
                                }
                            }
                        }
                    }
                }

            }

        }
    }

    public void Reset()
    {
        newRot = Quaternion.identity;
        transform.rotation = Quaternion.identity;
        angle = 0;
    }
}
