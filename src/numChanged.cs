/*
 * Shows a two-digit "collected/target" counter read from BubbleManager and Commondata. Start finds
 * the BubbleManager on the object tagged "BallController". After 0.3 seconds it hides the label
 * for game types 1 and 6 and fills in the text. ChangeNumLabel is public and can be called again
 * to refresh the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class numChanged : MonoBehaviour
{
    string num_string1 = "00";
    string num_string2 = "00";
    int number  = 0;
    int targetCount = 0;

    private BubbleManager BubleManager;
    public GameObject score;
    private Text score_text;
    private int currentGameType;
    private int curTargetQuliity;
    // Use this for initialization
    void Start()
    {
      
        score_text = score.GetComponent<Text>();

       
        GameObject BubleControler = GameObject.FindGameObjectWithTag("BallController");
        if (BubleControler != null)
        {
            BubleManager = BubleControler.GetComponent<BubbleManager>();
        }
        // A missing manager is only logged, and ChangeNumLabel then throws on its first call.
        if (BubleManager == null)
            Debug.Log("Cannot find 'BubleManager' script");
        StartCoroutine(UpdateData(0.3f));

    }
    IEnumerator UpdateData(float time_update)
    {
        yield return new WaitForSeconds(time_update);
        currentGameType = Commondata.current_game_type;
        if (currentGameType == 1 || currentGameType == 6)
        {
            // The hidden label's text is still filled in by ChangeNumLabel.
            setImageVisible(false);
        }
        else
        {
            setImageVisible(true);
        }
        ChangeNumLabel();
    }
    void setImageVisible(bool visible)
    {
        score.SetActive(visible);
    }
    public void ChangeNumLabel()
    {



        int curOrange = BubleManager.getTargetCurNum();
        // The collected count is capped at the target, so 25 of 20 shows 20/20.
        if (curOrange > Commondata.current_target_quliity)
        {
            curOrange = Commondata.current_target_quliity;
        }
        // Counts under 10 get a leading zero, as in "07", and 10 to 99 print as two digits. A
        // count of 100 or more matches no branch and keeps the previous string, which starts as
        // "00".
        if (curOrange < 10)
        {
            num_string1 = "0" + curOrange;
        }
        else if (curOrange < 100)
        {
            num_string1 = curOrange / 10 + "" + curOrange % 10;
        }

        // The target goes through the same two-digit formatting as the collected count.
        targetCount = Commondata.current_target_quliity;
        if (targetCount < 10)
        {
            num_string2 = "0" + targetCount;
        }
        else if (targetCount < 100)
        {
            num_string2 = targetCount / 10 + "" + targetCount % 10;
        }

        string num_String = num_string1 + "/" + num_string2;



        score_text.text = num_String;
    }

}
