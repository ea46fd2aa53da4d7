// The rotating bubble cluster of addType 1 (on the MoveRotate/MoveRotateParent prefab, with RoundedMoveLevel): a CreateMesh that turns when a shot docks.
using UnityEngine;

public class MoveRotateControl : CreateMesh
{
    // index: this cluster's place in BubbleManager.MoveControlList, choosing the file's layout.
    public void startCreate(int index)
    {
        Create(index);
    }

    public override void StopBubble()
    {
        // The turn is measured from a point behind the shot along its flight.
        Vector3 pos = checkBall.transform.position;
        Vector3 from = pos - new Vector3(bubble_manager._dx, bubble_manager._dy, 0f) * G.radius;
        // RoundedMoveLevel pops bubbles turned past the walls or below -top: the walls of the board,
        // and the danger line as -top (the board's own top, 333 or more, would let them sink below the shooter).
        LBRect bounds = new LBRect(bubble_manager._boundRect.left, 0f, bubble_manager._boundRect.width, -bubble_manager.underPressTrans.position.y);
        GetComponent<RoundedMoveLevel>().RotateMove(from, pos, bounds, boxGrid);
        base.StopBubble();
    }
}
