/*
 * A plain pair of float coordinates, x and y, with no behavior.
 */
using UnityEngine;

public struct Finger
{
    public float x;
    public float y;
}
