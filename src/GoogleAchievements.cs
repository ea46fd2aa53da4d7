/*
 * Loads Google Play achievements when enabled, shows the total count or an error popup, and opens
 * the achievements UI on request.
 */
using UnityEngine;

public class GoogleAchievements : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		
		// Removing each handler before adding it keeps a single subscription when the object is
		// enabled again.
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;
		GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;

		GooglePlayManager.Instance.LoadAchievements();
		
	}


	void OnDestroy() {
		// Unsubscribes only while the manager is not flagged as destroyed.
		if(!GooglePlayManager.IsDestroyed) {
			GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
			GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		}
	}


	private void OnAchivmentsLoaded(GooglePlayResult result) {
		// Unsubscribes at once, so each enable handles one load result.
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		if(result.IsSucceeded) {
            SA_StatusBar.text = "Total Achievement: " + GooglePlayManager.Instance.Achievements.Count.ToString();
		} else {
			AN_PoupsProxy.showMessage("Achievments Loaded error: ", result.Message);
		}
	}

	private void OnAchievementUpdated(GP_AchievementResult result) {
	


	}
				


	public void ShowGoogleAchievements()
	{
		GooglePlayManager.Instance.ShowAchievementsUI ();
        SA_StatusBar.text = "Showing Achievements UI";
    }
}
