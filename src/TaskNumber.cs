/*
 * Counts task goals that are reached but not yet marked done in PlayerPrefs and shows that count
 * in LabelEdit. OnEnable and SetTaskNumber zero the counter, read the level count from
 * GameDataManager, run the nine checks in order, then write the label. The checks only add to the
 * shared TaskNumberLabel, so it must be reset first. A check reads a stage from PlayerPrefs, picks
 * a threshold for that stage and adds one when the player's stat reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskNumber : MonoBehaviour
{
	public Text LabelEdit;

	int TaskNumberLabel;

	int AllLevel;

	public void SetTaskNumber()
	{
		TaskNumberLabel = 0;
		AllLevel = Singleton<GameDataManager>.Instance.getLevelNumber ();
		selectTask ();
		setLabelEdit ();
	}

	/// <summary>
	/// Counts getLevelNumber as the task rows and SetTaskNumber do, capped at G.GameMaxLevel.
	/// </summary>
	void OnEnable()
	{
		AllLevel = Singleton<GameDataManager>.Instance.getLevelNumber ();
		if (AllLevel > G.GameMaxLevel) {
			AllLevel = G.GameMaxLevel;
		}
		TaskNumberLabel = 0;
		selectTask ();
		setLabelEdit ();
	}

	void selectTask()
	{
		setTask1 ();
		setTask2 ();
		setTask3 ();
		setTask4 ();
		setTask5 ();
		setTask6 ();
		setTask7 ();
		setTask8 ();
		setTask9 ();
	}

	//更换主角
	void setTask1()
	{
		int TaskFace = PlayerPrefs.GetInt ("TaskFace", 0);
		if (TaskFace == 0) {
		}
	}

	//到达XX关卡
	void setTask2()
	{
		int TaskLevel = PlayerPrefs.GetInt ("TaskLevel", 0);
		int levelNumber = 100;
		// Example: stage 1 with AllLevel 35 gives threshold 30, and 35 >= 30 adds one.
		if (TaskLevel == 0) {
			levelNumber = 10; 
		} else if (TaskLevel == 1) {
			levelNumber = 30;
		} else if (TaskLevel == 2) {
			levelNumber = 50;
		} else if (TaskLevel == 3) {
			levelNumber = 100;
		}
		// Together the two conditions add one only when the threshold is met and the stage is not
		// 4; later checks repeat this with their own end values.
		if (AllLevel >= levelNumber || TaskLevel == 4) {
			if (TaskLevel != 4) {
				TaskNumberLabel ++;
			}
		} 
	}

	void setTask3()
	{
		int TaskStar = PlayerPrefs.GetInt ("TaskStar", 0);
		// Sum of stars over levels 1 to AllLevel, compared against 50, 100, 200 or 300.
		int NumberStar = getStarNumber ();
		int MaxNumberStar = 300;
		if (TaskStar == 0) {
			MaxNumberStar = 50;
		} else if (TaskStar == 1) {
			MaxNumberStar = 100;
		} else if (TaskStar == 2) {
			MaxNumberStar = 200;
		} else  if (TaskStar == 3) {
			MaxNumberStar = 300;
		}
		if (NumberStar >= MaxNumberStar || TaskStar == 4) {
			if (TaskStar != 4) {
				TaskNumberLabel ++;
			}
		} 
	}

	void setTask4()
	{
		int TaskLevelStar = PlayerPrefs.GetInt ("TaskLevelStar", 0);
		int NumberStar = 0;
		// Here the stage chooses which level to inspect, and that level needs at least 3 stars;
		// stage 5 never counts.
		int minStars = 3;
		if (TaskLevelStar == 0) {
			NumberStar = getLevelStarNumber (15);
		} else if (TaskLevelStar == 1) {
			NumberStar = getLevelStarNumber (22);
		} else if (TaskLevelStar == 2) {
			NumberStar = getLevelStarNumber (36);
		} else  if (TaskLevelStar == 3) {
			NumberStar = getLevelStarNumber (90);
		} else  if (TaskLevelStar == 4) {
			NumberStar = getLevelStarNumber (109);
		}
		if (NumberStar >= minStars || TaskLevelStar == 5) {
			if (TaskLevelStar != 5) {
				TaskNumberLabel ++;
			}
		} 
	}

	void setTask5()
	{
		int Taskirs = PlayerPrefs.GetInt ("TaskRainbow", 0);
		int irs = Singleton<GameDataManager>.Instance.getRainbowNumber ();
		if (irs >= 20 || Taskirs == 1) {
			if (Taskirs != 1) {
				TaskNumberLabel ++;
			}
		}
	}

	void setTask6()
	{
		int Taskclear = PlayerPrefs.GetInt ("TaskClean", 0);
		int clears = Singleton<GameDataManager>.Instance.getCleanNumber ();
		if (clears >= 20 || Taskclear == 1) {
			if (Taskclear != 1) {
				TaskNumberLabel ++;
			}
		}
	}

	void setTask7()
	{
		int Taskex = PlayerPrefs.GetInt ("TaskExchange", 0);
		int exs = Singleton<GameDataManager>.Instance.getExchangeNumber ();
		int exsmax = 600;
		// Stage 0 needs 100; stage 1 and any value other than 0 and 2 need 600.
		if (Taskex == 0) {
			exsmax = 100;
		} else if (Taskex == 1) {
			exsmax = 600;
		}
		if (exs >= exsmax || Taskex == 2) {
			if (Taskex != 2) {
				TaskNumberLabel ++;
			}
		}
	}

	void setTask8()
	{
		int Taskshoot = PlayerPrefs.GetInt ("TaskShoot", 0);
		int shoot = Singleton<GameDataManager>.Instance.getShootNumber ();
		int shootmax = 10000;
		if (Taskshoot == 0) {
			shootmax = 5000;
		} else if (Taskshoot == 1) {
			shootmax = 10000;
		}
		if (shoot >= shootmax || Taskshoot == 2) {
			if (Taskshoot != 2) {
				TaskNumberLabel ++;
			}
		}
	}

	void setTask9()
	{
		int Taskbm = PlayerPrefs.GetInt ("TaskBatter", 0);
		int batterNumber = Singleton<GameDataManager>.Instance.getBatterNumber ();
		if (batterNumber >= 500 || Taskbm == 1) {
			if (Taskbm != 1) {
				TaskNumberLabel ++;
			}
		}
	}

	int getStarNumber()
	{
		int NumberStar = 0;
		// Levels run from 1 to AllLevel inclusive; with AllLevel 0 the loop is skipped and the sum
		// is 0.
		for (int i = 1; i <= AllLevel; i++) {
			int levelStars = Singleton<GameDataManager>.Instance.getLevelStar (i);
			NumberStar = NumberStar + levelStars;
		}
		return NumberStar; 
	}

	int getLevelStarNumber(int level)
	{
		return Singleton<GameDataManager> .Instance.getLevelStar (level);
	}

	void setLabelEdit()
	{
		if (TaskNumberLabel == 0) {
			LabelEdit.text = "0";
		} else {
			LabelEdit.text = TaskNumberLabel.ToString ();
		}
	}
}
