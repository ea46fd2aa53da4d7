using UnityEngine;

namespace Ricimi
{
	// This component opens the play popup
	// This component is attached to the Play Button
	public class PlayPopupOpener : PopupOpener
	{
		public int starsObtained;
		// Instantiate and open the popup.
		public override void OpenPopup()
		{
			// Instantiate returns an object that the as cast turns into a GameObject, and Start
			// has not run yet.
			var popup = Instantiate(popupPrefab) as GameObject;
			popup.SetActive(true);
			popup.transform.localScale = Vector3.zero;
			popup.transform.SetParent(m_canvas.transform, false);
			var popupComponent = popup.GetComponent<PlayPopup>();
			popupComponent.Open();
			// Open is called before the stars are set.
			popupComponent.SetAchievedStars(starsObtained);
		}
	}
}
