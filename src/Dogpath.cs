/*
 * Walks the player marker across the level map after a level, then settles the result. Start
 * schedules DogMove 0.2 s later, but only while Commondata.dogcan_move is set. DogMove clears that
 * flag, finds the map buttons named by level number and tweens the marker there. The tween's
 * completion calls complete, which saves better stars and coins, may open the next-level panel,
 * and only then advances level_number.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
public class Dogpath : MonoBehaviour
{
	public GameObject planbg;
	public playStarEffect planplay;
	public GameObject noEnoughHeart;
	private int levelTarget;
	public AudioClip dialog_show;
	public UILabel textLevel;
	Vector3 setVec;
	public AudioClip btn_click;

	void Start()
	{
		if (Commondata.dogcan_move) { 
			Invoke("DogMove", 0.2f);
		}
	}

	private void DogMove() { 
		Commondata.rate_can_loading = false;
		Commondata.dogcan_move = false;

		Transform[] setPoint = new Transform[2];
		float moveTime = 0;
		// At or past the last level, both points are the last button, so the marker only settles
		// on it over 0.5 s. Otherwise it walks to the next button over 0.8 s and stops 0.2 units
		// above it.
		if (Commondata.level_number >= G.GameMaxLevel)
		{
			setPoint[0] = GameObject.Find(G.GameMaxLevel.ToString()).transform;
			setPoint[1]  = GameObject.Find(G.GameMaxLevel.ToString()).transform;
			moveTime = 0.5f;
		}
		else
		{
			setPoint[0] = GameObject.Find(Commondata.level_number.ToString()).transform;
			setPoint[1]  = GameObject.Find((Commondata.level_number + 1).ToString()).transform;
			moveTime = 0.8f;
		}

		setVec.Set(setPoint[1].position.x, setPoint[1].position.y + 0.2f, 0f);
		transform.DOKill();

		transform.DOMove(setVec , moveTime, false).SetEase(Ease.Linear).OnComplete(complete).SetAutoKill(true);
	}

    void complete()
	{
		// Stars are read and saved for the level just played, because level_number advances only
		// at the end. Moving that increment earlier would record the result against the wrong
		// level.
		int oldStars = Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number);
		if (Commondata.current_game_star > oldStars)
		{
			Commondata.current_level_add_coin = Singleton<GameDataManager>
				.Instance
				.getCanAddCoin(Commondata.current_game_star, oldStars);
			Singleton<GameDataManager>
				.Instance
				.AddCoinNumber(Commondata.current_level_add_coin);
			Singleton<GameDataManager>
				.Instance
				.setLevelStar(Commondata.level_number, Commondata.current_game_star);
			Singleton<UserSaveController>
				.Instance
				.UpdateUserData(true);
		}
		Singleton<PushUserData>.Instance.Leaderboards();

		//判断最大的关卡
		if (Commondata.level_number >= G.GameMaxLevel)
		{ Commondata.isNext = false; }

		if (Commondata.isNext) { 
			if (Singleton<GameDataManager>.Instance.getHeartNumber() < 1)
			{ noEnoughHeart.SetActive(true); }
			else { 
				Commondata.game_is_pause = false;
				int nextLevel = Commondata.level_number + 1;
				levelTarget = Singleton<Levels>.Instance.loadLevelTarget(nextLevel);
				planplay.setTargetType(levelTarget);
				if (!Commondata.rate_is_loading)
				{
					planbg.SetActive(true);
					planplay.gameObject.SetActive(true);
					Singleton<AudioManager>.Instance.PlaySound(dialog_show);
				}
				else
				{ Commondata.rate_can_loading = true; }
			}
		}

		// After level 5 the number becomes 6 and buttons 6 and 5 refresh. After level 11 it
		// becomes 12, is clamped back to 11, and buttons 11 and 10 refresh.
		Commondata.level_number++;
		if (Commondata.level_number > G.GameMaxLevel) { Commondata.level_number = G.GameMaxLevel; }
		planplay.SetStarState();
		GameObject.Find(Commondata.level_number.ToString()).GetComponent<butttonAnimation>().SetLevelChange();
		GameObject.Find((Commondata.level_number - 1).ToString()).GetComponent<butttonAnimation>().SetLevelChange();
	}
}
