/*
 * Component holding a box row and column index, with no other behaviour.
 */
using UnityEngine;

public class MoveMode : MonoBehaviour
{

    public int boxRow;
    public int boxCol;

    public MoveMode()
    {
    }
}
