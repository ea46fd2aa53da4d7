/*
 * Moves the object along five editor-set paths in turn using DOTween, then starts over. Each
 * finished path calls complete, which raises flyModel, starts the next path and plays the blink
 * animation on the "shenti" child. Path four mirrors the scale to -95, and the wraparound restores
 * it to 95.
 */
using UnityEngine;
using DG.Tweening;

public class TheBeesPath : MonoBehaviour {

	public Vector3[] path_one;
	public Vector3[] path_two;
	public Vector3[] path_three;
	public Vector3[] path_four;
	public Vector3[] path_five;

	Vector3[] pathSet;

	int flyModel;
	Transform[] path;
	float moveTime;

	Animator ani;

	Vector3 setScale;

	// Use this for initialization
	void Start ()
	{
		flyModel = 1;
		ani = transform.Find ("shenti").GetComponent<Animator> ();
		itweenMove ();
	}

	void OnDrawGizmos ()
	{
		DOTween.drawGizmos = true;
	}

	public void itweenMove(){
		switch (flyModel) {
		case 1:
			pathSet = path_one;
			moveTime = 7;
			break;
		case 2:
			pathSet = path_two;
			moveTime = 5;
			break;
		case 3:
			pathSet = path_three;
			moveTime = 2;
			break;
		case 4:
			setScale.Set (-95f, 95f, 0);
			transform.localScale = setScale;
			pathSet = path_four;
			moveTime = 6;
			break;
		case 5:
			pathSet = path_five;
			moveTime = 2.5f;
			break;
		default:
			
			break;
		}
		// After path five, flyModel is set to 0 and complete raises it to 1, so path one starts at
		// once without waiting for another tween.
		if (flyModel > 5)
        {
			setScale.Set(95f, 95f, 0);
			transform.localScale = setScale;
			flyModel = 0;
			complete ();
		}
        else
        {
			// The path follows a CatmullRom curve through the points with resolution 8.
			// PathMode.Ignore leaves the object's orientation untouched.
			transform.DOPath (pathSet, moveTime, PathType.CatmullRom, PathMode.Ignore, 8).OnStepComplete (()=>{complete();});
		}
	}

	void complete(){
		flyModel += 1;
		itweenMove ();
		ani.Play("mifeng_zhayan_Animation");
	}
}
