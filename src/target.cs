/*
 * Turns on the goal marker matching Commondata.current_game_type when changgeAcivae is called.
 * Types 2, 3, 4, 5, 7, 51 and 52 each activate one object, and any other type, such as 1 or 6,
 * activates none. Nothing here turns a marker off, so markers activated earlier stay on.
 */
using UnityEngine;

public class target : MonoBehaviour
{
    public GameObject saveTarget;
    public GameObject topTarget;
    public GameObject xhuanzhuanTarget;
    public GameObject diaoluoTarget;
    public GameObject diaoluoTiger;
    public GameObject diaoluoDragon;
    public GameObject energy;
    private int currentGameType;
    public void changgeAcivae()
    {
        currentGameType = Commondata.current_game_type;
        if (currentGameType == 2)
        {
            topTarget.SetActive(true);
        }
        else if (currentGameType == 3)
        {
            saveTarget.SetActive(true);
        }
        else if (currentGameType == 4)
        {
            xhuanzhuanTarget.SetActive(true);
        }
        else if (currentGameType == 5)
        {
            diaoluoTarget.SetActive(true);
        }
        else if (currentGameType == 7)
        {
            energy.SetActive(true);
        }
        else if(currentGameType == 51)
        {
            diaoluoTiger.SetActive(true);
        }
        else if (currentGameType == 52)
        {
            diaoluoDragon.SetActive(true);
        }

    }

}
