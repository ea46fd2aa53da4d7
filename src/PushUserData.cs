/*
 * Reports game progress to Google Play Games achievements and a leaderboard through
 * GooglePlayManager. Most public methods read one counter from GameDataManager, and return if it
 * is zero or less or if the connection state is not connected. They then set steps on, or unlock,
 * fixed entries of googleAchievementId. setPercentNumber instead submits a percentage through
 * GameCenterManager and uses PlayerPrefs so that completion is submitted only once.
 */
using UnityEngine;

public class PushUserData : Singleton<PushUserData>
{
    /// <summary>
    /// Used by position. Entries 1–5 follow the level number, 6–11 total stars, 12–17 three-star
    /// levels, and 18–24 single counters. Entry 0 is not read in this class.
    /// </summary>
    public static string[] googleAchievementId = new string[]
    {
		"YOUR_ACHIEVEMENT_ID_01",
		"YOUR_ACHIEVEMENT_ID_02",
		"YOUR_ACHIEVEMENT_ID_03",
		"YOUR_ACHIEVEMENT_ID_04",
		"YOUR_ACHIEVEMENT_ID_05",
		"YOUR_ACHIEVEMENT_ID_06",
        "YOUR_ACHIEVEMENT_ID_07",
		"YOUR_ACHIEVEMENT_ID_08",
		"YOUR_ACHIEVEMENT_ID_09",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11",
		"YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13",
		"YOUR_ACHIEVEMENT_ID_14",
		"YOUR_ACHIEVEMENT_ID_15",
		"YOUR_ACHIEVEMENT_ID_16",
		"YOUR_ACHIEVEMENT_ID_17",
		"YOUR_ACHIEVEMENT_ID_18",
		"YOUR_ACHIEVEMENT_ID_19",
		"YOUR_ACHIEVEMENT_ID_20",
		"YOUR_ACHIEVEMENT_ID_21",
		"YOUR_ACHIEVEMENT_ID_22",
		"YOUR_ACHIEVEMENT_ID_23",
		"YOUR_ACHIEVEMENT_ID_24",
        "YOUR_ACHIEVEMENT_ID_25"
    };

    public static string[] googleLoaderBoardId = new string[]
    {
        "YOUR_LEADERBOARD_ID"
    };
    private float percent;

    public void PushLevelMessage(int increment)
    {
        // The level number is read before the connection check, so it is fetched even when nothing
        // is sent.
        int levelNumber = Singleton<GameDataManager>.Instance.getLevelNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // Every level achievement gets the same step count, the current level number. Each is
        // unlocked once its current steps equal its total.
        for (int i = 1; i <= 5; i++)
        {
            GPAchievement a = GooglePlayManager.Instance.GetAchievement(googleAchievementId[i]);
            if (a != null)
            {
                GooglePlayManager.Instance.SetStepsImmediate(a.Id, levelNumber);
                if (a.CurrentSteps == a.TotalSteps)
                {
                    GooglePlayManager.Instance.UnlockAchievementById(a.Id);
                }
            }
        }
    }

    public void PushStarMessage(int res)
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // A single star total is computed once, so all six star achievements share one count.
        int starNumber = this.getStarNumber();
        for (int i = 6; i <= 11; i++)
        {
            GPAchievement a = GooglePlayManager.Instance.GetAchievement(googleAchievementId[i]);
            if (a != null)
            {
                GooglePlayManager.Instance.SetStepsImmediate(a.Id, starNumber);
                if (a.CurrentSteps == a.TotalSteps)
                {
                    GooglePlayManager.Instance.UnlockAchievementById(a.Id);
                }
            }
        }
    }

    private void setPercentNumber(int CurrentNumber, float TargetNumber, string NativeID)
    {
        // For example, 30 of 120 gives 25, which is submitted as is. A zero target makes the
        // result infinite or NaN, and neither compares below 100, so both take the else branch.
        percent = (float)(CurrentNumber) * 100f / TargetNumber;
        if (percent < 100f)
        {
            GameCenterManager.SubmitAchievementNoCache(percent, NativeID);
        }
        else
        {
            // The PlayerPrefs key is the achievement ID itself, so the 100 percent submission
            // happens only once on this device.
            if (PlayerPrefs.GetInt(NativeID, 0) == 0)
            {
                PlayerPrefs.SetInt(NativeID, 1);
                GameCenterManager.SubmitAchievementNoCache(100f, NativeID);
            }
        }
    }

    private int getStarNumber()
    {
        // Sums stars from level 1 through one past the current level, capped at G.GameMaxLevel. A
        // level number of 9 sums levels 1 to 10.
        int lastLevel = Singleton<GameDataManager>.Instance.getLevelNumber() + 1;
        if (lastLevel > G.GameMaxLevel)
            lastLevel = G.GameMaxLevel;

        int result = 0;
        for (int i = 1; i <= lastLevel; i++)
        {
            int s = Singleton<GameDataManager>.Instance.getLevelStar(i);
            result = result + s;
        }
        return result;
    }

    public void PushLevelStarMessage()
    {

        int checkStar = 0;
        // Only these six levels have three-star achievements. Each one holding three stars is
        // pushed again on every call, with no record of earlier unlocks.
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(15);
        if (checkStar == 3)
        {
            PushLevelStar2(15);
        }
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(22);
        if (checkStar == 3)
        {
            PushLevelStar2(22);
        }
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(36);
        if (checkStar == 3)
        {
            PushLevelStar2(36);
        }
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(90);
        if (checkStar == 3)
        {
            PushLevelStar2(90);
        }
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(109);
        if (checkStar == 3)
        {
            PushLevelStar2(109);
        }
        checkStar = Singleton<GameDataManager>.Instance.getLevelStar(160);
        if (checkStar == 3)
        {
            PushLevelStar2(160);
        }
    }

    private void PushLevelStar2(int LevelNumber)
    {
        // The connection is checked per call, so without a connection the six star checks still
        // run but send nothing.
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // Levels 15, 22, 36, 90, 109 and 160 map to entries 12 through 17 in that order. Any other
        // number sends nothing.
        if (LevelNumber == 15)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[12]);
        }
        else if (LevelNumber == 22)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[13]);
        }
        else if (LevelNumber == 36)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[14]);
        }
        else if (LevelNumber == 90)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[15]);
        }
        else if (LevelNumber == 109)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[16]);
        }
        else if (LevelNumber == 160)
        {
            GooglePlayManager.Instance.UnlockAchievementById(googleAchievementId[17]);
        }
    }

    public void ShootRainbow()
    {
        int res = Singleton<GameDataManager>.Instance.getRainbowNumber();
        // A counter of zero or less is not sent.
        if (res <= 0)
            return;

        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[18], res);
    }

    public void ShootCleanBall()
    {
        int res = Singleton<GameDataManager>.Instance.getCleanNumber();
        if (res <= 0)
            return;

        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[19], res);
    }

    public void ClickExchangeButton()
    {
        int res = Singleton<GameDataManager>.Instance.getExchangeNumber();
        if (res <= 0)
            return;


        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // Both exchange achievements receive the same count.
        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[20], res);
        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[21], res);
    }

    public void ShootBubbles()
    {
        int res = Singleton<GameDataManager>.Instance.getShootNumber();
        if (res <= 0)
            return;


        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // Both shooting achievements receive the same count.
        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[22], res);
        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[23], res);
    }

    public void RewardBubbles()
    {
        int res = Singleton<GameDataManager>.Instance.getBatterNumber();
        if (res <= 0)
            return;


        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        GooglePlayManager.Instance.SetStepsImmediate(googleAchievementId[24], res);
    }

    public void Leaderboards()
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            return;

        // Submits Commondata.level_number as the leaderboard value, with an empty tag string.
        GooglePlayManager.Instance.SubmitScoreById(googleLoaderBoardId[0], Commondata.level_number, string.Empty);
    }
}
