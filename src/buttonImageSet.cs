/*
 * Builds a map section's image and button prefabs from Resources under this transform only when
 * needed, and destroys them when the section is no longer seen. The number field counts
 * visibility, kept between 0 and 2. OnChildsVisible also builds the neighbours panelUp and
 * panelDown so adjacent sections are ready. OnChildsInVisible destroys both instances once the
 * count reaches 0. SetImage creates any missing instance and activates the GameObject the first
 * time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttonImageSet : MonoBehaviour {

	public int startLevel;
	public int endLevel;

	public buttonImageSet panelUp;
	public buttonImageSet panelDown;

	private int nextLevel;

	public bool firstVisible = true;

	public int number;
	public string prefabName;
	public string prefabNameButtons;
	private GameObject imageTemp;
	private GameObject buttonsTemp;
	public MapBubbtonTextureChange mapControl;

	public void OnChildsVisible(){
		// Three visible calls leave 2. One invisible call after that leaves 1 and keeps the
		// instances; a second invisible call reaches 0 and destroys them.
		number++;
		if (number > 2) {
			number = 2;
		}
		if (panelUp) {
			panelUp.SetImage ();
		}

		if (panelDown) {
			panelDown.SetImage ();
		}
		if (imageTemp == null) {

			GameObject imageRes = (GameObject)Resources.Load (prefabName);

			imageTemp = Instantiate (imageRes);
			imageTemp.transform.SetParent (transform);
			// The image takes the shared scale from mapControl.SetImageVec, while the buttons keep
			// scale one.
			imageTemp.transform.localScale = mapControl.SetImageVec;

			imageTemp.transform.localPosition = Vector3.zero;
		}

		if (buttonsTemp == null) {

			GameObject buttonsRes = (GameObject)Resources.Load (prefabNameButtons);

			buttonsTemp = Instantiate (buttonsRes);
			buttonsTemp.transform.SetParent (transform);
			buttonsTemp.transform.localScale = Vector3.one;
			buttonsTemp.transform.localPosition = Vector3.zero;
		}
	}


	public void OnChildsInVisible(){
		number--;
		if (number <= 0) {
			number = 0;
			if ( imageTemp) {
				Destroy(imageTemp);
				imageTemp = null;
			}
			if (buttonsTemp) {
				Destroy(buttonsTemp);
				buttonsTemp = null;
			}
		}
	}

	public void FirstSetImage(){
		
		SetImage ();

	}


	public void SetImage(){
		if (imageTemp == null) {

			GameObject imageRes = (GameObject)Resources.Load (prefabName);

			imageTemp = Instantiate (imageRes);
			imageTemp.transform.SetParent (transform);
			imageTemp.transform.localScale = mapControl.SetImageVec;

			imageTemp.transform.localPosition = Vector3.zero;
		}

		if (buttonsTemp == null) {

			GameObject buttonsRes = (GameObject)Resources.Load (prefabNameButtons);

			buttonsTemp = Instantiate (buttonsRes);
			buttonsTemp.transform.SetParent (transform);
			buttonsTemp.transform.localScale = Vector3.one;
			buttonsTemp.transform.localPosition = Vector3.zero;
		}
		// firstVisible makes activation happen once, so later calls do not reactivate an object
		// hidden elsewhere.
		if (firstVisible) {
			firstVisible=false;
			gameObject.SetActive (true);
		}

	}
}
