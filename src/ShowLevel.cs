/*
 * Writes the shared level number into the label every time the object is enabled.
 */
using UnityEngine;

public class ShowLevel : MonoBehaviour
{
    public UILabel stageNum;
    private void OnEnable()
    {
        stageNum.text = Commondata.level_number + "";
    }
}
