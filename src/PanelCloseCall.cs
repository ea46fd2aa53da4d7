/*
 * Hides the object this component sits on whenever ClosePlayPanel runs.
 */
using UnityEngine;

public class PanelCloseCall : MonoBehaviour {

	private void ClosePlayPanel ()
	{
		gameObject.SetActive (false);
	}
}
