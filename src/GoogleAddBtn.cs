/*
 * Places an AN_PlusButton for a store link over this object's screen position, and shows or hides
 * it on request.
 */
using UnityEngine;

public class GoogleAddBtn : MonoBehaviour {
	private AN_PlusButton PlusButton;
	private string PlusUrl = "https://play.google.com/store/apps/details?id=com.landenia.bubbles";
	// Use this for initialization
	void Start () {
		Vector3 pos = Camera.main.WorldToScreenPoint (this.gameObject.transform.position);
		PlusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_NONE);
		Debug.Log("(int)pos.x = " + (int)pos.x + ", (int)pos.y = "+ (int)pos.y);
		// WorldToScreenPoint counts y up from the bottom; subtracting from Screen.height flips it,
		// so y 1700 on a 1920-pixel screen becomes 220.
		PlusButton.SetPosition((int)pos.x, Screen.height - (int)pos.y);
		Debug.Log("PlusBtnPos: " + PlusButton.x + " " + PlusButton.y);
		PlusButton.ButtonClicked += ButtonClicked;
	}

	void OnDestroy() {
		// The button is still null if Start has not run.
		if(PlusButton != null) {
			PlusButton.Hide();
		}
	}

	public void HideButton() {
		if(PlusButton != null) {
			PlusButton.Hide();
		}
	}

	public void ShowButton() {
		if(PlusButton != null) {
			PlusButton.Show();
		}
	}

	public void ButtonClicked() {

	}
}
