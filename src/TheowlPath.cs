/*
 * Moves the object through four editor-set paths in turn using DOTween, then loops. Path three
 * mirrors the scale to -35. Start begins the first tween before it sets ani, which still works
 * because complete only runs once a tween has finished.
 */
using UnityEngine;
using DG.Tweening;

public class TheowlPath : MonoBehaviour {

	public Vector3[] path_one;
	public Vector3[] path_two;
	public Vector3[] path_three;
	public Vector3[] path_four;

	Vector3[] pathSet ;

	Animator ani;

	int flyModel;
	float moveTime;

	Vector3 setScale;

	// Use this for initialization
	void Start ()
	{
		flyModel = 1;
		itweenMove ();
		ani = transform.Find ("shenti").GetComponent<Animator> ();
	}

	void OnDrawGizmos ()
	{
	}

	public void itweenMove ()
	{
		switch (flyModel) {
		case 1:
			pathSet = path_one;
			moveTime = 5;
			break;
		case 2:
			pathSet = path_two ;
			moveTime = 2;
			break;
		case 3:
			setScale.Set (-35f, 35f, 0);
			transform.localScale = setScale;
			pathSet = path_three;
			moveTime = 6;
			break;
		case 4:
			pathSet = path_four;
			moveTime = 2.5f;
			break;
		default:
			
			break;
		}
		// After path four, flyModel is 5. Setting it to 0 lets complete raise it to 1 and restart
		// with path one straight away, with the scale back at 35.
		if (flyModel >= 5) {
			setScale.Set (35f, 35f, 0);
			transform.localScale = setScale;
			flyModel = 0;
			complete ();
		} else {
			transform.DOPath (pathSet, moveTime, PathType.CatmullRom, PathMode.Ignore, 8).OnStepComplete (() => {
				complete();
			});
		}
	}

	void complete ()
	{
		flyModel += 1;
		itweenMove ();
		ani.Play ("maotouying_zhayan_Animation");
	}
}
