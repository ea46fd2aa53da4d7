/*
 * Runs a bubble-count pop-up. Start caches BubbleManager from the Controller object and plays the
 * DOTweenPath, and complete updates the shooter count label and then destroys the pop-up.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class EditPopNumber : MonoBehaviour
{
	public DOTweenPath myTween;
	float time;

	GameObject control;
	BubbleManager bullmanager;
	Vector3 setVec;
	public Text label;
	// Use this for initialization
	void Start()
	{
		control = GameObject.Find("Controller");
		bullmanager = control.GetComponent<BubbleManager>();
		itweenMoveToLeft();
	}


	private void itweenMoveToLeft()
	{
		myTween.DOPlay();
	}

	private void scaleComplete(){
		setVec.Set(0.5f , 0.5f , 0.5f);
		gameObject.transform.DOScale(setVec, time-0.6f).SetEase(Ease.InOutSine).OnComplete(complete);
	}

	public void complete()
	{
		// Only a +3 pop-up arriving while the count is exactly 3 refills the launcher. It loads
		// the shooter if there is none, or else only the missing next bubble.
		if (label.text == "+3" && Commondata.current_bull_number == 3) { 
			if (bullmanager._shooter == null)
				bullmanager.LoadShooterBubble();
			else if (bullmanager._next == null )
				bullmanager._next=bullmanager.GetOneBubbleAtPosition(bullmanager.GetNextPosition(), Bubble.Type.None);
		}
		bullmanager.ShootBallNumber.text = Commondata.current_bull_number.ToString();
		Destroy(gameObject);
	}
}
