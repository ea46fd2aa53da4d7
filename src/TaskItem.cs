/*
 * Renders one row of the task list and pays its reward. Start reads the task id from the text of
 * labelEdit. setTaskN then fills the labels, bar and buttons from a PlayerPrefs key holding how
 * many tiers have been claimed, plus a counter from GameDataManager. A row shows getReward when
 * its counter has reached the current tier's goal, and a full bar with no button once every tier
 * is claimed. onButtonClick advances the key by one tier, adds that tier's coins from GoldNumber
 * and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TaskItem : MonoBehaviour {
	
	public Text leftLabel,rightLabel,rightLabel2,description;
	
	public GameObject progress;
	public Image progressImage;
	
	public Text labelEdit;
	
	public GameObject getReward;
	public AudioClip ButtonClick;
	
	// Use this for initialization
	void Start () {
		selectTask();
	}
	
	/// <summary>
	/// Coin rewards as strings, in tier order: 0 for task 1, 1 to 4 for task 2, 5 to 8 for task 3,
	/// 9 to 13 for task 4, 14 and 15 for tasks 5 and 6, 16 and 17 for task 7, 18 and 19 for task 8,
	/// and 20 for task 9. setTaskN shows an entry with an x prefix, and onButtonClick parses the
	/// same entry into coins.
	/// </summary>
	private static String[] GoldNumber={"20","10","20","40","60","30","60","90","120","30","60","90","120","160","160","160","40","120","40","160","160"};
	
	private void selectTask()
	{
		string label = labelEdit.text;
		// int.Parse throws on text that is not a number; ids outside 1 to 9 leave the row
		// untouched.
		switch(int.Parse(label))
		{
		case 1:
			setTask1();
			break;
		case 2:
			setTask2();
			break;
		case 3:
			setTask3();
			break;
		case 4:
			setTask4();
			break;
		case 5:
			setTask5();
			break;
		case 6:
			setTask6();
			break;
		case 7:
			setTask7();
			break;
		case 8:
			setTask8();
			break;
		case 9:
			setTask9();
			break;
		}
	}
	
	private void setTask1()
	{
		// TaskFace is 0 until claimed; any other value shows the finished row.
		int tasklevel = PlayerPrefs.GetInt("TaskFace",0);
		leftLabel.text="0";
		rightLabel.text = "1";
		rightLabel2.text = "x"+GoldNumber[0];
		progressImage.fillAmount =0;
		// While unclaimed, only the 0 of 1 labels and an empty bar are set; progress and getReward
		// keep whatever state they already had.
		if(tasklevel==0)
		{
			
			
		}else{
			progressImage.fillAmount = 1;
			progress.SetActive(true);
			getReward.SetActive(false);
			leftLabel.text ="1";
			rightLabel.text = "1";
		}
	}
	
	/// <summary>
	/// Goals are 10, 30, 50 and 100 levels for tiers 0 to 3. At tier 4 all tiers are claimed and
	/// maxnumber keeps its default of 100. Example: tier 1 with 42 levels has goal 30; 42 is not
	/// below 30, so getReward shows and the labels read 42 and 30.
	/// </summary>
	private void setTask2()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskLevel",0);
		int levelnumber = Singleton<GameDataManager>.Instance.getLevelNumber();
		int maxnumber =100;
		if(tasklevel==0)
		{
			description.text="10";
			maxnumber=10;
			rightLabel2.text= "x"+GoldNumber[1];
		}else if(tasklevel==1)
		{
			description.text="30";
			maxnumber=30;
			rightLabel2.text= "x"+GoldNumber[2];
		}else if(tasklevel==2)
		{
			description.text="50";
			maxnumber=50;
			rightLabel2.text= "x"+GoldNumber[3];
		}else if(tasklevel==3)
		{
			description.text="100";
			maxnumber=100;
			rightLabel2.text= "x"+GoldNumber[4];
		}
		
		// tasklevel 4 means finished, so the counter is pinned to the goal to show a full bar
		// instead of the raw count.
		if(levelnumber<maxnumber && tasklevel!=4)
		{
			progress.gameObject.SetActive(true);
			getReward.SetActive(false);
		}else
		{
			if(tasklevel==4)
			{
				levelnumber = maxnumber;
				progress.SetActive(true);
				getReward.SetActive(false);
				
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
			
		}	
		
		leftLabel.text = levelnumber.ToString();
		rightLabel.text = maxnumber.ToString();
		// The 1.0f factor makes this a float division, so 15 of 30 gives 0.5 rather than 0.
		progressImage.fillAmount = 1.0f*levelnumber/maxnumber;
	}
	
	/// <summary>
	/// Compares the total from getStarNumber with goals of 50, 100, 200 and 300; tier 4 is the
	/// finished state.
	/// </summary>
	private void setTask3()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskStar",0);
		int starNumber = getStarNumber();
		int maxnumber =300;
		
		if(tasklevel==0)
		{
			description.text="50";
			maxnumber=50;
			rightLabel2.text= "x"+GoldNumber[5];
		}else if(tasklevel==1)
		{
			description.text="100";
			maxnumber=100;
			rightLabel2.text= "x"+GoldNumber[6];
		}else if(tasklevel==2)
		{
			description.text="200";
			maxnumber=200;
			rightLabel2.text= "x"+GoldNumber[7];
		}else if(tasklevel==3)
		{
			description.text="300";
			maxnumber=300;
			rightLabel2.text= "x"+GoldNumber[8];
		}
		
		if(starNumber<maxnumber &&tasklevel!=4)
		{
			progress.SetActive(true);
			getReward.SetActive(false);
		}else
		{
			if(tasklevel==4)
			{
				starNumber = maxnumber;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
			
		}
		
		leftLabel.text = starNumber.ToString();
		rightLabel.text = maxnumber.ToString();
		progressImage.fillAmount = 1.0f*starNumber/maxnumber;
	}
	
	/// <summary>
	/// Each tier checks the stars of one fixed level (15, 22, 36, 90 or 109) against a goal of 3,
	/// so getReward shows only with 3 stars on that level. At tier 5 no level is read,
	/// levelstarnumber is pinned to 3 and description is left unchanged.
	/// </summary>
	private void setTask4()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskLevelStar",0);
		int levelstarnumber = 0;
		int maxnumber=3;
		
		if(tasklevel==0)
		{
			description.text="15";
			levelstarnumber = getLevelStarNumber(15);
			rightLabel2.text = "x"+GoldNumber[9];
		}else if(tasklevel==1)
		{
			description.text="22";
			levelstarnumber=getLevelStarNumber(22);
			rightLabel2.text = "x"+GoldNumber[10];
		}else if(tasklevel==2)
		{
			description.text="36";
			levelstarnumber = getLevelStarNumber(36);
			rightLabel2.text = "x"+GoldNumber[11];
		}else if(tasklevel==3)
		{
			description.text="90";
			levelstarnumber = getLevelStarNumber(90);
			rightLabel2.text = "x"+GoldNumber[12];
		}else if(tasklevel==4)
		{
			description.text="109";
			levelstarnumber = getLevelStarNumber(109);
			rightLabel2.text = "x"+GoldNumber[13];
		}

		if(levelstarnumber<maxnumber&&tasklevel!=5)
		{
			progress.SetActive(true);
			getReward.SetActive(false);
		}else
		{
			if(tasklevel ==5)
			{
				levelstarnumber = maxnumber;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}
		
		leftLabel.text= levelstarnumber.ToString();
		rightLabel.text = maxnumber.ToString();
		progressImage.fillAmount = 1.0f*levelstarnumber/maxnumber;
	}
	
	/// <summary>
	/// Single tier with a fixed goal of 20; TaskRainbow at 1 means claimed. setTask6 follows the
	/// same shape with getCleanNumber and TaskClean.
	/// </summary>
	private void setTask5()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskRainbow",0);
		int rainbowNumber = Singleton<GameDataManager>.Instance.getRainbowNumber();
		if(rainbowNumber<20 && tasklevel!=1)
		{
			progress.SetActive(true);
			getReward.SetActive(false);	
		}else
		{
			if(tasklevel ==1)
			{
				rainbowNumber = 20;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);	
			}
		}
		
		leftLabel.text = rainbowNumber.ToString();
		rightLabel.text = "20";
		rightLabel2.text = "x"+GoldNumber[14];
		progressImage.fillAmount = 1.0f*rainbowNumber/20;
	}
	
	private void setTask6()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskClean",0);
		int cleanNumber = Singleton<GameDataManager>.Instance.getCleanNumber();
		if(cleanNumber<20 && tasklevel!=1)
		{
			progress.SetActive(true);
			getReward.SetActive(false);	
		}else
		{
			if(tasklevel ==1)
			{
				cleanNumber = 20;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);	
			}
		}
		
		leftLabel.text = cleanNumber.ToString();
		rightLabel.text = "20";
		rightLabel2.text = "x"+GoldNumber[15];
		progressImage.fillAmount = 1.0f*cleanNumber/20;
	}
	
	/// <summary>
	/// Two tiers with goals of 100 and 600. At tier 2, maxnumber keeps its default of 600 and
	/// rightLabel2 is not rewritten.
	/// </summary>
	private void setTask7()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskExchange",0);
		int exchangenumber = Singleton<GameDataManager>.Instance.getExchangeNumber();
		int maxnumber=600;
		if(tasklevel==0)
		{
			description.text="100";
			maxnumber=100;
			rightLabel2.text = "x" + GoldNumber[16];
		}else if(tasklevel==1)
		{
			description.text="600";
			maxnumber=600;
			rightLabel2.text = "x" + GoldNumber[17];
		}
		
		
		if(exchangenumber<maxnumber&&tasklevel!=2)
		{
			progress.SetActive(true);
			getReward.SetActive(false);
		}else
		{
			if(tasklevel ==2)
			{
				exchangenumber = maxnumber;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}
		
		leftLabel.text = exchangenumber.ToString();
		rightLabel.text = maxnumber.ToString();
		progressImage.fillAmount = 1.0f*exchangenumber/maxnumber;
		
	}
	
	/// <summary>
	/// Same two-tier shape as setTask7, with goals of 5000 and 10000; the default of 10000 is what
	/// a finished row shows.
	/// </summary>
	private void setTask8()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskShoot",0);
		int shootnumber = Singleton<GameDataManager>.Instance.getShootNumber();
		int maxnumber = 10000;
		if(tasklevel==0)
		{
			description.text="5000";
			maxnumber=5000;
			rightLabel2.text = "x" + GoldNumber[18];
		}else if(tasklevel ==1)
		{
			description.text="10000";
			maxnumber=10000;
			rightLabel2.text = "x" + GoldNumber[19];
		}
		
		if(shootnumber<maxnumber&&tasklevel!=2)
		{
			progress.SetActive(true);
			getReward.SetActive(false);
		}else{
			if(tasklevel ==2)
			{
				shootnumber=maxnumber;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}
		
		leftLabel.text = shootnumber.ToString();
		rightLabel.text = maxnumber.ToString();
		progressImage.fillAmount = 1.0f*shootnumber/maxnumber;
	}
	
	/// <summary>
	/// Single tier with a goal of 500, stored under TaskBatter.
	/// </summary>
	private void setTask9()
	{
		int tasklevel = PlayerPrefs.GetInt("TaskBatter",0);
		int batterNumber = Singleton<GameDataManager>.Instance.getBatterNumber();
		if(batterNumber<500 && tasklevel!=1)
		{
			progress.SetActive(true);
			getReward.SetActive(false);
		}else
		{
			if(tasklevel==1)
			{
				batterNumber=500;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}
		
		leftLabel.text = batterNumber.ToString();
		rightLabel.text = "500";
		rightLabel2.text = "x"+GoldNumber[20];
		progressImage.fillAmount = 1f*batterNumber/500;
	}
	
	/// <summary>
	/// number picks which key to advance and is independent of labelEdit, which decides the row
	/// that selectTask redraws. A key already at its last tier falls through every branch, so a
	/// repeat click adds no coins. Example: TaskStar at 2 becomes 3 and adds GoldNumber[7], 90
	/// coins.
	/// </summary>
	public void onButtonClick(int number)
	{
		int tasklevel = 10;
		switch(number)
		{
		case 1:
			tasklevel = PlayerPrefs.GetInt("TaskFace",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskFace",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[0]));
			}
			break;
		case 2:
			tasklevel = PlayerPrefs.GetInt("TaskLevel",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskLevel",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[1]));
			}else if(tasklevel ==1)
			{
				PlayerPrefs.SetInt("TaskLevel",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[2]));
			}else if(tasklevel ==2)
			{
				PlayerPrefs.SetInt("TaskLevel",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[3]));
			}else if(tasklevel==3)
			{
				PlayerPrefs.SetInt("TaskLevel",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[4]));
			}
			break;
		case 3:
			tasklevel = PlayerPrefs.GetInt("TaskStar",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskStar",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[5]));
			}else if(tasklevel==1)
			{
				PlayerPrefs.SetInt("TaskStar",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[6]));
			}else if(tasklevel==2)
			{
				PlayerPrefs.SetInt("TaskStar",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[7]));
			}else if(tasklevel==3)
			{
				PlayerPrefs.SetInt("TaskStar",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[8]));
			}
			break;
		case 4:
			tasklevel = PlayerPrefs.GetInt("TaskLevelStar",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskLevelStar",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[9]));
			}else if(tasklevel ==1)
			{
				PlayerPrefs.SetInt("TaskLevelStar",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[10]));
			}else if(tasklevel ==2)
			{
				PlayerPrefs.SetInt("TaskLevelStar",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[11]));
			}else if(tasklevel ==3)
			{
				PlayerPrefs.SetInt("TaskLevelStar",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[12]));
			}else if(tasklevel ==4)
			{
				PlayerPrefs.SetInt("TaskLevelStar",5);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[13]));
			}
			break;
		case 5:
			tasklevel = PlayerPrefs.GetInt("TaskRainbow",0);
			if(tasklevel ==0)
			{
				PlayerPrefs.SetInt("TaskRainbow",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[14]));
			}
			break;
		case 6:
			tasklevel = PlayerPrefs.GetInt("TaskClean",0);
			if(tasklevel ==0)
			{
				PlayerPrefs.SetInt("TaskClean",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[15]));
			}
			break;
		case 7:
			tasklevel = PlayerPrefs.GetInt("TaskExchange",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskExchange",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[16]));
			}else if(tasklevel==1)
			{
				PlayerPrefs.SetInt("TaskExchange",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[17]));
			}
			break;
		case 8:
			tasklevel = PlayerPrefs.GetInt("TaskShoot",0);
			if(tasklevel==0)
			{
				PlayerPrefs.SetInt("TaskShoot",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[18]));
			}else if(tasklevel==1)
			{
				PlayerPrefs.SetInt("TaskShoot",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[19]));
			}
			break;
		case 9:
			tasklevel = PlayerPrefs.GetInt("TaskBatter",0);
			if(tasklevel==0)
			{
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[20]));
				PlayerPrefs.SetInt("TaskBatter",1);
			}
			break;
		}
		
		// Redraws the row so it shows the next tier or the finished state, and the map's quest badge.
		selectTask();
		// Needs a TaskNumber in the scene; with none, FindObjectOfType returns null and this call
		// throws.
		FindObjectOfType<TaskNumber>().SetTaskNumber();
	}
	
	/// <summary>
	/// Adds getLevelStar for levels 1 through getLevelNumber; with 0 levels the loop is skipped and
	/// the sum is 0.
	/// </summary>
	private int getStarNumber()
	{
		int levelNumber = Singleton<GameDataManager>.Instance.getLevelNumber();
		int totalNumber = 0;
		for(int i=1;i<=levelNumber;i++)
		{
			totalNumber+=Singleton<GameDataManager>.Instance.getLevelStar(i);
		}
		return totalNumber;
	}
	
	/// <summary>
	/// Stars of a single level, used by setTask4 for its fixed-level tiers.
	/// </summary>
	private int getLevelStarNumber(int level)
	{
		return Singleton<GameDataManager>.Instance.getLevelStar(level);
	}
	

}
