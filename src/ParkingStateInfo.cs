/*
 * Plain value holding a position, a delta and a final flag, all set by its constructor.
 */
using UnityEngine;

public struct ParkingStateInfo
{
    public bool final;
    public float x,y;
    public float dx, dy;

    public ParkingStateInfo(bool final,  float x, float y, float dx, float dy)
    {
        this.final = final;
        this.x = x;
        this.y = y;

        this.dx = dx;
        this.dy = dy;
    }
}
