/*
 * Fills the level-start panel. Each enable, or a call to SetStarState, shows the level number,
 * reads the saved star count, hides all three stars and then shows as many as were earned.
 * setTargetType swaps in a target prefab from Resources under PanelPlay, and targetObject holds at
 * most one at a time. buttonplayclose plays sounds and the panelPlayOut animation. ClosePlayPanel
 * removes the prefab and hides the panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class playStarEffect : MonoBehaviour {

	public GameObject winStarLeft;
	public GameObject winStarMiddle;
	public GameObject winStarRight;

	/// <summary>
	/// The saved star count for the current level. Any value outside 1 to 3 leaves every star
	/// hidden.
	/// </summary>
	private int winStarNum;

	public Animation panelPlayAni;

	public GameObject panelBg;

	GameObject targetObject;

	Vector3 positionSet;

	public AudioClip btn_click;
	public AudioClip dialog_show;

	public UILabel stageNum;
	
	void OnEnable(){
		stageNum.text = Commondata.level_number.ToString ();
		winStarNum = Singleton <GameDataManager>.Instance.getLevelStar(Commondata.level_number);
		setVisbile (false);
		playEffect ();
	}

	/// <summary>
	/// Repeats the OnEnable steps so the panel can be refreshed while it is already active.
	/// </summary>
	public void SetStarState(){
		stageNum.text = Commondata.level_number.ToString ();
		winStarNum = Singleton <GameDataManager>.Instance.getLevelStar(Commondata.level_number);
		setVisbile (false);
		playEffect ();
	}

	public void setTargetType(int type){
		// The old prefab is destroyed first, so repeated calls never keep two copies.
		if (targetObject) {
			Destroy (targetObject);
			targetObject = null;
		}
		// Only types 1 to 7, 51 and 52 load a prefab; any other value leaves targetObject null.
		// Each case parents the copy here, sets its scale to one and places it 40 units above the
		// panel origin.
		switch (type) {
		case 1:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type1")as GameObject);
			// SetParent keeps the world position by default, so local scale and position are set
			// afterwards.
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 2:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type2")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 3:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type3")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 4:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type4")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 5:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type5")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 6:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type6")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 7:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type7")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 51:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type51")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		case 52:
			targetObject = Instantiate (Resources.Load ("PanelPlay/Type52")as GameObject);
			targetObject.transform.SetParent (this.transform);
			positionSet.Set (0, 40, 0);
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = positionSet;
			break;
		}
	}

	public void setVisbile(bool visible){
		// Each star is touched only when it is assigned.
		if(null!=winStarLeft){winStarLeft.SetActive(visible);};
		if(null!=winStarMiddle){winStarMiddle.SetActive(visible);};
		if(null!=winStarRight){winStarRight.SetActive(visible);};
	}

	void playEffect(){
		// Stars fill from left to right: 2 shows left and middle, and 3 shows all of them.
		switch (winStarNum) {
		case 1:
			winStarLeft.SetActive (true);
			break;
		case 2:
			winStarLeft.SetActive (true);
			winStarMiddle.SetActive (true);
			break;
		case 3:
			winStarLeft.SetActive (true);
			winStarMiddle.SetActive (true);
			winStarRight.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Destroys the target prefab before hiding the panel, so the next opening starts without one.
	/// </summary>
	private void ClosePlayPanel ()
	{
		if (targetObject) {
			Destroy (targetObject);
			targetObject = null;
		}
		gameObject.SetActive (false);
	}

	/// <summary>
	/// The background is hidden at once, while the panel itself stays active during panelPlayOut.
	/// </summary>
	public void buttonplayclose(){
		Singleton<AudioManager>.Instance.PlaySound(btn_click);
		Singleton<AudioManager>.Instance.PlaySound(dialog_show);
		panelBg.SetActive(false);
		panelPlayAni.Play ("panelPlayOut");
	}

}
