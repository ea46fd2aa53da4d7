/*
 * Divides a by b, returning 0 when b is exactly zero.
 */
using UnityEngine;

public static class SpHelper
{
    public static float Divide(float a, float b)
    {
        return b != 0 ? a / b : 0;
    }
}
