/*
 * Fills in the play popup for one level and starts it. Start reads the current level from
 * Commondata, shows the bubble counts, the star rating and the level's target icon. InitSet redoes
 * the stars, number and target for a given level. StartGame hides the banner, plays a click and
 * runs the scene transition. PlayPopupOpener calls SetAchievedStars right after Open, but Start
 * runs later and sets the stars again from GameDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	// This component controls the play popup
	// This component is attached to the Play Popup
	public class PlayPopup : Popup
	{
        public SceneTransition SceneSet;
        public Text CleanText;
        public Text ColorText;

        public Color enabledColor;
        public Color disabledColor;
        public Image leftStarImage;
		public Image middleStarImage;
		public Image rightStarImage;
		/// <summary>
		/// Stars earned on the shown level as returned by getLevelStar; SetAchievedStars handles
		/// only 0 to 3.
		/// </summary>
		private int winStarNum;
		public Text stageNum;

        /// <summary>
        /// Target icons picked by setTargetType; at least five entries are needed, since indexes 0
        /// to 4 are used.
        /// </summary>
        public GameObject[] Items;

        public AudioClip StartSound;
		public AudioClip ClickSound;
		private void Start()
		{
			Singleton<AudioManager>.Instance.PlaySound(StartSound);
			CleanText.text = Singleton<GameDataManager>.Instance.getNumCleanBull().ToString();
			ColorText.text = Singleton<GameDataManager>.Instance.getNumClourBull().ToString();
			stageNum.text = Commondata.level_number.ToString();

			winStarNum = Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number);
			SetAchievedStars(winStarNum);

			int state = Singleton<Levels>.Instance.loadLevelTarget(Commondata.level_number);
			setTargetType(state);
		}

        /// <summary>
        /// Does not refresh CleanText or ColorText. Start still uses Commondata.level_number when
        /// it runs, so a call made before Start is overwritten.
        /// </summary>
        public void InitSet(int level)
        {
            stageNum.text = level.ToString();
            winStarNum = Singleton<GameDataManager>.Instance.getLevelStar(level);
            SetAchievedStars(winStarNum);

            int state = Singleton<Levels>.Instance.loadLevelTarget(level);
            setTargetType(state);
        }
        //目标识别
        public void setTargetType(int type)
        {
            // Icons are only turned on, never off, so two calls with different types leave two
            // icons showing. lockBubble, otherLevel and any unlisted value show none. GridSink and
            // grid5Sink reuse the NoGrow icon at Items[4].
            switch(type)
            {
                    case (int)GameConstants.CategoryType.Bubble://气泡
                    Items[0].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.Grid://佐佐
                    Items[1].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.Square://煮面
                    Items[2].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.NoSink://泡不沉
                    Items[3].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.NoGrow://泡不长
                    Items[4].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.lockBubble://扔气泡
                    break;
                    case (int)GameConstants.CategoryType.otherLevel://其他
                    break;
                    case (int)GameConstants.CategoryType.GridSink://坚果
                    Items[4].SetActive(true);
                    break;
                    case (int)GameConstants.CategoryType.grid5Sink://别射击
                    Items[4].SetActive(true);
                    break;
            }
        }

        public void SetAchievedStars(int starsObtained)
		{
			// Stars light from left to right: for 2, the left and middle stars get enabledColor
			// and the right one gets disabledColor. Any value outside 0 to 3 leaves the colors as
			// they were.
			switch (starsObtained)
			{
			case 0:
				leftStarImage.GetComponent<Image>().color = disabledColor;
				middleStarImage.GetComponent<Image>().color = disabledColor;
				rightStarImage.GetComponent<Image>().color = disabledColor;
				break;
			case 1:
				leftStarImage.GetComponent<Image>().color = enabledColor;
				middleStarImage.GetComponent<Image>().color = disabledColor;
				rightStarImage.GetComponent<Image>().color = disabledColor;
				break;
			case 2:
				leftStarImage.GetComponent<Image>().color = enabledColor;
				middleStarImage.GetComponent<Image>().color = enabledColor;
				rightStarImage.GetComponent<Image>().color = disabledColor;
				break;
			case 3:
				leftStarImage.GetComponent<Image>().color = enabledColor;
				middleStarImage.GetComponent<Image>().color = enabledColor;
				rightStarImage.GetComponent<Image>().color = enabledColor;
				break;
			}
		}
		public void StartGame()
		{
            // The banner is hidden and the click played before the transition starts loading the
            // next scene.
            Singleton<AdsManager>.Instance.HideBanner();
            Singleton<AudioManager>.Instance.PlaySound(ClickSound);
            SceneSet.PerformTransition();
        }
	}
}
