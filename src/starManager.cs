using UnityEngine;

public class starManager : MonoBehaviour
{
    private bool leftobj;
    private bool middleobj;
    private bool rightobj;

    public GameObject starRightMove;
    public GameObject starMiddleMove;
    public GameObject starLeftMove;

	void Start ()
	{
		leftobj = false;
		middleobj = false;
		rightobj = false;
	}

    /// <summary>
    /// Lets the same level award its three stars again.
    /// </summary>
    public void Reset()
    {
        leftobj = false;
        middleobj = false;
        rightobj = false;
    }

	/// <summary>
	/// Every star whose threshold the score has passed, the highest first, at 1/3, 2/3 and all of
	/// max_Fraction. With a max of 900 that means 300, 600 and 900.
	/// </summary>
	public void GiveStar()
	{
        float currentFraction = Commondata.current_Fraction;
        float maxFraction = Commondata.max_Fraction;

        if(!rightobj && currentFraction >= maxFraction)
        {
            rightobj = true;
            Instantiate(starRightMove, Vector3.zero, Quaternion.identity);
        }
        if(!middleobj && currentFraction >= (maxFraction*2)/3)
        {
            middleobj = true;
            Instantiate(starMiddleMove, Vector3.zero, Quaternion.identity);
        }
        if (!leftobj && currentFraction >= maxFraction / 3)
        {
            leftobj = true;
            Instantiate(starLeftMove, Vector3.zero, Quaternion.identity);
        }
    }
}
