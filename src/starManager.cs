using UnityEngine;

public class starManager : MonoBehaviour
{
    private bool leftGiven;
    private bool middleGiven;
    private bool rightGiven;

    public GameObject starRightMove;
    public GameObject starMiddleMove;
    public GameObject starLeftMove;

	void Start ()
	{
		leftGiven = false;
		middleGiven = false;
		rightGiven = false;
	}

    /// <summary>
    /// Lets the same level award its three stars again.
    /// </summary>
    public void Reset()
    {
        leftGiven = false;
        middleGiven = false;
        rightGiven = false;
    }

	/// <summary>
	/// Every star whose threshold the score has passed, the highest first, at 1/3, 2/3 and all of
	/// max_Fraction. With a max of 900 that means 300, 600 and 900.
	/// </summary>
	public void GiveStar()
	{
        float currentFraction = Commondata.current_Fraction;
        float maxFraction = Commondata.max_Fraction;

        if(!rightGiven && currentFraction >= maxFraction)
        {
            rightGiven = true;
            Instantiate(starRightMove, Vector3.zero, Quaternion.identity);
        }
        if(!middleGiven && currentFraction >= (maxFraction*2)/3)
        {
            middleGiven = true;
            Instantiate(starMiddleMove, Vector3.zero, Quaternion.identity);
        }
        if (!leftGiven && currentFraction >= maxFraction / 3)
        {
            leftGiven = true;
            Instantiate(starLeftMove, Vector3.zero, Quaternion.identity);
        }
    }
}
