/*
 * On each enable, shows the reward button only when the "rewardedVideo" ad placement reports
 * ready, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FreeBoostStart : MonoBehaviour
{	
	public GameObject rewardButton;

	void OnEnable()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
			rewardButton.SetActive(true);
        }
        else
        {
			rewardButton.SetActive(false);
        }
    }
}
