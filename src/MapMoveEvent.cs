using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MapMoveEvent : MonoBehaviour {

	Vector2 pressendPoint;
	GameObject levelButton;
	RectTransform trans;
	float pointOfButton;
	int current_levelnum=1;
	int currentLevel=1;
	public List<buttonImageSet> ImageSet;

	// Use this for initialization
	void Start ()
	{
		current_levelnum =Singleton<GameDataManager>.Instance.getLevelNumber();
		initMapPosition ();

	}

	void initMapPosition(){

		// With no level cleared, only the first two panels load.
		if (current_levelnum <= 0) {
			ImageSet[0].SetImage ();
			ImageSet[1].SetImage ();
			return;
		}

		//play one level and back the map,and the current level is nn,then the map position is not good.
		//if targetlevel == last maxlevel ,the position is on the first bubble,else is last second bubble
		if (Commondata.game_is_first_loading) {
			Commondata.game_is_first_loading = false;
			currentLevel = Singleton<GameDataManager>.Instance.getLevelNumber ();

		} else {
			currentLevel = Commondata.level_number;
		}

		//when user passed levels,and click back  button.
		if (currentLevel <= 0) {
			currentLevel = 1;
		}


		if (currentLevel >= 1 && currentLevel <= 10) {
			ImageSet[0].SetImage ();
			ImageSet[1].SetImage ();
		} else {
			// Each panel covers ten levels, so level 35 loads ImageSet 2, 3 and 4. At index 62
			// only the last panel loads.
			int imageCurIndex = currentLevel / 10;
			
			if (imageCurIndex < 62) {
				ImageSet [imageCurIndex-1].SetImage ();
				ImageSet [imageCurIndex].SetImage ();

				if (imageCurIndex + 1 < 62) {

					ImageSet [imageCurIndex + 1].SetImage ();
				}

			} else if (imageCurIndex == 62) {
				ImageSet [61].SetImage ();
			}
		}

		setPanel ();


	}

	void setPanel(){
		
		// The scene must contain a GameObject named with this level number.
		levelButton = GameObject.Find (currentLevel.ToString ());
		//计算按钮坐标
		pointOfButton = -levelButton.transform.position.y;
		// The offset is clamped to between -123 and 0. Level 1 always stays at the top.
		if (pointOfButton > 0 || currentLevel == 1) {
			pointOfButton = 0;
		} else if (pointOfButton < -123f) {
			pointOfButton = -123f;
		}
		//设置进入时界面
		transform.Translate (0, pointOfButton, 0);

		pressendPoint.Set (0, -transform.localPosition.y);
	}
}
