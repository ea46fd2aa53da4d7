/*
 * When a collider whose name contains "monsterAC" enters, it marks the parent Bubble as ranged,
 * schedules setNumber after 0.5 seconds and destroys that bubble. In game types 5, 51 and 52 it
 * also plays the monster's death. The count goes to the BubbleManager on "Controller".
 */
using UnityEngine;

public class monsterCollider : MonoBehaviour {
	 
	BubbleManager bullemanage;
	GameObject controller;

	// Use this for initialization
	void Start () {
		controller = GameObject.Find ("Controller");

		bullemanage = controller.GetComponent<BubbleManager> ();
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.name.Contains("monsterAC"))
		{
			// The isRanged flag means each bubble adds to the target count only once, even if it
			// triggers again.
			if (!col.transform.parent.GetComponent<Bubble> ().isRanged) 
			{
				col.transform.parent.GetComponent<Bubble> ().isRanged = true;
				Invoke ("setNumber", 0.5f);
			}

			if (Commondata.current_game_type == 5 || Commondata.current_game_type == 51 || Commondata.current_game_type == 52) 
			{
				col.gameObject.GetComponent<MonsterAnimMashineController>().monsterDead();
			}
			Debug.Log (" ==============================");
			BubbleDestroy.Instance.DestroyBubble (col.transform.parent.gameObject);
		}

	}

	void setNumber()
	{
		bullemanage.setTargetCurNum (1);
	}

}
