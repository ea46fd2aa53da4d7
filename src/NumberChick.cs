/*
 * Adds one to the shared shot counter, updates BubbleManager's count label, and destroys its own
 * object 0.1 seconds later. When the counter goes from zero to one, it also supplies a missing
 * shooter or next bubble.
 */
using UnityEngine;

public class NumberChick : MonoBehaviour
{

    GameObject control;
    BubbleManager bullmanager;

    // Use this for initialization
    void Start()
    {
        control = GameObject.Find("Controller");
        bullmanager = control.GetComponent<BubbleManager>();
    }

    public void setNumber()
    {
        Commondata.current_bull_number++;
        // A count of 1 means the counter was empty before this call. If there is no shooter, one
        // is loaded; otherwise an empty next slot gets a new bubble at the next position.
        if (Commondata.current_bull_number == 1)
        {
            if (bullmanager._shooter == null)
            {
                bullmanager.LoadShooterBubble();
            }
            else if (bullmanager._next == null)
            {
                bullmanager._next = bullmanager.GetOneBubbleAtPosition(bullmanager.GetNextPosition(), Bubble.Type.None);
            }
        }
        bullmanager.ShootBallNumber.text = Commondata.current_bull_number.ToString();

        Destroy(gameObject, 0.1f);
    }
}
