/*
 * Fills an image slider with the ratio of the current fraction to the maximum fraction, both read
 * from shared Commondata. It runs once 0.3 seconds after start, and again whenever
 * ChangeProgressBar is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ProgressChange : MonoBehaviour
{
    float current_value;
    public Image imageSlider;
    void Start()
    {
        StartCoroutine(UpdateData(0.3f));
    }
    IEnumerator UpdateData(float time_update) {
        yield return new WaitForSeconds(time_update);
        ChangeProgressBar();
    }

    public void ChangeProgressBar()
    {

        // Ratios at or above 1 are clamped to 1, so a score past the maximum shows a full bar.
        current_value = Commondata.current_Fraction / Commondata.max_Fraction;
        if (current_value >= 1)
        {
            current_value = 1;
        }
        imageSlider.fillAmount = current_value;      
    }
}
