/*
 * Shows a number below 1000 as three digit sprites, then floats the object up. setNumber stores
 * the value, sets the three renderers, and starts a half-second linear tween that moves the object
 * 80 units up.
 */
using UnityEngine;

using DG.Tweening;
public class FractionScript : MonoBehaviour
{

	public SpriteRenderer bullemanage01;
	public SpriteRenderer bullemanage02;
	public SpriteRenderer bullemanage03;

	int fraction_num;


	public Sprite[] sprite_array;

	void RemoveSprite ()
	{
		gameObject.transform.DOMoveY (gameObject.transform.position.y + 80f, 0.5f, true).SetEase (Ease.Linear).SetAutoKill (true);

	}

	public void setNumber (int num)
	{
		this.fraction_num = num;
		changeNUM ();
		RemoveSprite ();
	}


	void changeNUM ()
	{
		int score = fraction_num;

		// 变量数转图树
		if (score < 10) {//1
			bullemanage01.sprite = sprite_array [0];
			bullemanage02.sprite = sprite_array [0];
			bullemanage03.sprite = sprite_array [score];
		} else if (score < 100) {//2 
			bullemanage01.sprite = sprite_array [0];
			bullemanage02.sprite = sprite_array [score / 10];
			bullemanage03.sprite = sprite_array [score % 10];

		} else if (score < 1000) {//3

			// Digits come from division and remainder, e.g. 347 gives 3, 4 and 7. Values under 100
			// get leading zero sprites, e.g. 7 shows 0, 0 and 7.
			bullemanage01.sprite = sprite_array [score / 100];
			bullemanage02.sprite = sprite_array [(score % 100) / 10];
			bullemanage03.sprite = sprite_array [(score % 100) % 10];
		}
	}

}
