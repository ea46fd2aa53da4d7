/*
 * Shows a streak progress bar that rises with setValue and drains back on its own. setValue slides
 * the panel in at a count of 2, steps the bar and streak sprites at 3 to 5, and starts the drain
 * at 0. Update lowers the bar; once it reaches 0 while the panel is shown, it plays the out
 * animation and sets moveOut.
 */
using UnityEngine;

public class RewardProgress : MonoBehaviour 
{
	public Animation ani;
	public UIProgressBar pro;
	private bool decrease = false;
	public Animation spriteImage;
	public GameObject smallParticle,bigParticle;
	public Sprite[] spriteSet;
	public UISprite foreSprite,backSprite,streakNumber,streakSprite;
	[HideInInspector]
	public bool moveOut = true;
	private bool setSpriteType =false;
	public TweenScale progressTween;
	void Update()
	{
		if(decrease)
		{
			// Drains at half a unit per second, so a full bar empties in 2 s.
			pro.value -= Time.deltaTime/2f;
			if(pro.value <= 0)
			{
				pro.value = 0;
				decrease = false;
				if(!moveOut)
				{
					moveToOut();
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored below level 3. A count of 2 while hidden resets the bar to 0.4. While shown, 2 or 6
	/// and above fall to the last branch, which sets number/5, e.g. 2 gives 0.4 and 1 gives 0.2.
	/// </summary>
	public void setValue(int number)
	{
		if(Commondata.level_number<3)
		{
			return;
		}
		decrease = false;
		if(number == 0 && !moveOut)
		{
			smallParticle.SetActive(false);
			bigParticle.SetActive(false);
			decrease = true;
			progressTween.enabled=false;
		}
		else if (number >= 2 && moveOut)
		{
			// The sprite set is chosen once per component, from the game type at the first streak.
			if(!setSpriteType)
			{
				setSpriteType = true;
				checkStreakImage();
			}
			
			
			pro.value = 0.4f;
			ani.Play("rewardProgress");
			moveOut = false;
		}else if(number > 2 && number < 6 && !moveOut)
		{
			if(number == 3)
			{
				spriteImage.Stop();
				pro.value = 0.6f;
				// Classic mode reads streak digits from spriteSet 7 to 9, and other modes from 4
				// to 6.
				if(Commondata.current_game_type != GameType.ClassicMode_ALL)
				{
					streakNumber.spriteName = spriteSet[4].name;
				}else{
					streakNumber.spriteName = spriteSet[7].name;
				}
			
			}else if(number == 4)
			{
				spriteImage.Stop();
				if(Commondata.current_game_type != GameType.ClassicMode_ALL)
				{
					streakNumber.spriteName = spriteSet[5].name;
				}else{
					streakNumber.spriteName = spriteSet[8].name;
				}
				
				progressTween.PlayForward();
				smallParticle.SetActive(true);
				pro.value = 0.8f;
			}else if(number ==5)
			{
				spriteImage.Stop();
				if(Commondata.current_game_type != GameType.ClassicMode_ALL)
				{
					streakNumber.spriteName = spriteSet[6].name;
				}else{
					streakNumber.spriteName = spriteSet[9].name;
				}
				bigParticle.SetActive(true);
				pro.value = 1f;
			}
			spriteImage.Play();
		}
		else
		{
			pro.value = number/5f;
		}
	}
	
	private void checkStreakImage()
	{
		if(Commondata.current_game_type == GameType.ClassicMode_ALL)
		{
			foreSprite.spriteName = spriteSet[0].name;
			backSprite.spriteName = spriteSet[1].name;
			streakSprite.spriteName = spriteSet[10].name;
		}else{
			foreSprite.spriteName = spriteSet[2].name;
			backSprite.spriteName = spriteSet[3].name;
		}
		
	}
	
	private void moveToOut()
	{
		ani.Play("rewardProgressOut");
		moveOut = true;
	}
	
	/// <summary>
	/// Starts the same drain as setValue(0), but whether or not the panel is shown.
	/// </summary>
	public void decreaseReaward()
	{
		smallParticle.SetActive(false);
		bigParticle.SetActive(false);
		decrease = true;
		progressTween.enabled=false;
	}
	
	void OnDestroy()
	{
		spriteSet=null;
		foreSprite=null;
		backSprite=null;
		streakNumber=null;
		streakSprite=null;
	}
}
