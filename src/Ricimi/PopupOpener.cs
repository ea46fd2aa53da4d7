using UnityEngine;

namespace Ricimi
{
	// This abstract component is responsible for opening a popup.
	public class PopupOpener : MonoBehaviour
	{
		public GameObject popupPrefab;

		protected Canvas m_canvas;

		protected void Start()
		{
			// Needs an object named "Canvas" in the scene; opening before Start runs leaves
			// m_canvas null.
			m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		}

		// Instantiate and open the popup.
		public virtual void OpenPopup()
		{
			var popup = Instantiate(popupPrefab);
			popup.SetActive(true);
			// Starts at zero scale. Parenting with worldPositionStays false keeps that local
			// scale.
			popup.transform.localScale = Vector3.zero;
			popup.transform.SetParent(m_canvas.transform, false);
			popup.GetComponent<Popup>().Open();
		}
	}
}
