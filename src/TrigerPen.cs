/*
 * Scores collisions and flies captured monsters to a target. Start caches the BubbleManager on the
 * object named Controller, and collisions are ignored while its costCoin is false. A monster ball
 * is flagged isColliderRanged so it scores only once, adds score through ChangeFraction, plays a
 * sound, and 0.2 s later is replaced by a moving prefab from Resources. onMoveToPoint spawns a
 * monsterPoint effect and tweens that prefab to the position transform, scaling it to scaleSet;
 * onEnd plays a sound and destroys it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class TrigerPen : MonoBehaviour {

	public int score;
	public Transform position;
	public AudioClip collider_pen;
	public AudioClip moveToPoint;


	private BubbleManager bullemanage;
	private GameObject controller;
	public GameObject monsterPoint;

	private Vector3 moveSet;
	private Vector3 scaleSet; 

	// Use this for initialization
	void Start () {

		controller=GameObject.Find("Controller"); 

		bullemanage=controller.GetComponent<BubbleManager>(); 

		scaleSet.Set (25.0f, 25.0f, 40.0f);
	}
	

	void OnCollisionEnter2D(Collision2D col)
	{ 
		if (!bullemanage.costCoin) {
			return;
		}
		// Contains is case-sensitive, so this lowercase test does not match Ball53 or BounceBall;
		// a name matching an earlier branch never reaches the later ones.
		if (col.gameObject.name.Contains("ball")) {
			Singleton<AudioManager>.Instance.PlaySound (collider_pen);
		} else  if (col.gameObject.name.Contains("BounceBall")) {
			// BounceBall is removed 0.4 s later without scoring.
			Destroy(col.gameObject, 0.4f);
		} else if (col.gameObject.name.Contains("Ball53")) {
			if (!col.gameObject.GetComponent<Bubble>().isColliderRanged) {
				col.gameObject.GetComponent<Bubble>().isColliderRanged = true;
				bullemanage.ChangeFraction(score);
				Singleton<AudioManager>.Instance.PlaySound (collider_pen);
				StartCoroutine (jumpTOTargetTwo (col.gameObject));
			}
		} else {
			if (!col.gameObject.GetComponent<Bubble> ().isColliderRanged) {
				// Names matching none of Ball54, Ball59 or Ball60 leave monsterKind at 0, so the
				// bubble stays unflagged and nothing happens.
				int monsterKind = 0;

				if (col.gameObject.name.Contains ("Ball54")) {
					monsterKind = 1;
					// scaleSet is a shared field; jumpTOTarget and jumpTOTargetTwo set it again
					// when the flight starts 0.2 s later.
					scaleSet.Set (25.0f, 25.0f, 40.0f);
				} else if (col.gameObject.name.Contains ("Ball59")) {
					monsterKind = 2;
					scaleSet.Set (6.0f, 6.0f, 6.0f);
				} else if (col.gameObject.name.Contains ("Ball60")) {
					monsterKind = 3;
					scaleSet.Set (7.0f, 7.0f, 7.0f);
				}
				if (monsterKind != 0) {
					col.gameObject.GetComponent<Bubble> ().isColliderRanged = true;
					bullemanage.ChangeFraction (score);
					Singleton<AudioManager>.Instance.PlaySound (collider_pen);
					StartCoroutine (jumpTOTarget (col.gameObject, monsterKind));
				}
			}
		}
	}

	IEnumerator jumpTOTarget(GameObject bubble, int monsterKind)
	{ 
		
		// If the bubble is destroyed during the wait, the Unity null check below skips the swap.
		yield return new WaitForSeconds(0.2f);

		if (bubble) {
			bubble.GetComponent<Rigidbody2D> ().isKinematic = true;
			(bubble.transform.Find ("monsterAC").GetComponent<Collider2D> ()).enabled = false;
			GameObject monster = null;
			if (monsterKind == 1) {
				monster = Instantiate (Resources.Load ("Monsters/Ball54_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
				scaleSet.Set (25.0f, 25.0f, 40.0f);
			} else if (monsterKind == 2) {
				monster = Instantiate (Resources.Load ("Monsters/Ball59_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
				scaleSet.Set (6.0f, 6.0f, 6.0f);
			} else if (monsterKind == 3) {
				monster = Instantiate (Resources.Load ("Monsters/Ball60_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
				scaleSet.Set (7.0f, 7.0f, 7.0f);
			}
			if (monster) {
				Destroy (bubble);

				onMoveToPoint (monster);
			}
		}
	}

	IEnumerator jumpTOTargetTwo(GameObject bubble)
	{ 

		yield return new WaitForSeconds(0.2f);

		if (bubble) {
			bubble.GetComponent<Rigidbody2D> ().isKinematic = true;
			(bubble.transform.Find ("monsterAC").GetComponent<Collider2D> ()).enabled = false;
			GameObject monster = null;

			monster = Instantiate (Resources.Load ("Monsters/Ball53_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
			Destroy (bubble);
			scaleSet.Set (25.0f, 25.0f, 40.0f);

			onMoveToPoint (monster);
		}
	}

	void onMoveToPoint(GameObject obj)
	{
		GameObject gobj = Instantiate (monsterPoint, obj.transform.position, monsterPoint.transform.rotation);
		gobj.SetActive (true);
		Destroy (gobj, 1.0f);
		// z is forced to 0, and DOMove's snapping flag rounds the tweened position to whole units.
		moveSet.Set (position.position.x, position.position.y, 0.0f);
		obj.transform.DOMove(moveSet, 1.0f, true).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(delegate() {
			onEnd(obj);
		});

		// Move and scale both wait 0.3 s and last 1 s, while rotation back to zero starts at once
		// and ends at 0.8 s.
		obj.transform.DOScale (scaleSet, 1.0f).SetEase (Ease.InOutSine).SetDelay(0.3f);

		obj.transform.DORotate (Vector3.zero, 0.8f).SetEase (Ease.InOutSine);
	}

	void onEnd(GameObject obj)
	{
		Singleton<AudioManager>.Instance.PlaySound (moveToPoint);
		Destroy (obj);
	} 
}
