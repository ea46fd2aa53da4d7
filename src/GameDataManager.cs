// The player's saved progress (levels, stars, coins, lives, boosters, quest counters, rate level) in PlayerPrefs, and the popup spawner.
using System;
using UnityEngine;

/// <summary>
/// Each getter reads one PlayerPrefs key and falls back to a default when the key is unset; most
/// setters write straight back, while the level, star and quest setters also report the change
/// through PushUserData.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    // The level at which the rate prompt last appeared.
    public const string rate_level = "Paopao_rate_level";
    /// <summary>
    /// Cap on lives: getHeartNumber stops refilling at this count, and AddHeartNumber clamps to it.
    /// </summary>
    public const int max_heart = 5;

    // Opens the popup prefab Resources "Prefabs/" + name under the active scene's "Canvas", on top.
    public GameObject SpawnPanel(string name)
    {
        GameObject popup = Instantiate(Resources.Load("Prefabs/" + name)) as GameObject;
        popup.SetActive(true);
        popup.transform.localScale = Vector3.zero;
        // Passing false keeps the popup's own local values, including the zero scale set just
        // before, once it is under the canvas.
        popup.transform.SetParent(GameObject.Find("Canvas").GetComponent<Canvas>().transform, false);
        popup.GetComponent<Ricimi.Popup>().Open();
        return popup;
    }

    // Highest cleared level, 0 before the first clear.
    public int getLevelNumber()
    {
        return PlayerPrefs.GetInt(G.level_name, 0);
    }

    public void setLevelNumber(int level)
    {
        PlayerPrefs.SetInt(G.level_name, level);
        Singleton<PushUserData>.Instance.PushLevelMessage(level);
    }

    public int getLevelStar(int level)
    {
        // The key is G.level_star with the level number appended, so level 12 reads G.level_star +
        // "12"; a level never played reads 0 stars.
        return PlayerPrefs.GetInt(G.level_star + level, 0);
    }

    public void setLevelStar(int level, int stars)
    {
        PlayerPrefs.SetInt(G.level_star + level, stars);
        // Starring a level beyond the highest cleared one raises the level number too; a lower
        // level never lowers it.
        if (level > getLevelNumber())
            setLevelNumber(level);
        Singleton<PushUserData>.Instance.PushStarMessage(stars);
        Singleton<PushUserData>.Instance.PushLevelStarMessage();
    }

    // Coins for the stars above the previous best, e.g. 0 -> 3 stars gives 20 + 30 + 50.
    public int getCanAddCoin(int newStars, int oldStars)
    {
        int[] coins = { 0, G.get_one_star_get_coin, G.get_two_star_get_coin, G.get_three_star_get_coin };
        int res = 0;
        // Only star counts above the old best pay, e.g. old 1 and new 3 adds coins[2] + coins[3];
        // new at or below old adds nothing, and s stops at 3 so the index stays inside the array.
        for (int s = oldStars + 1; s <= newStars && s <= 3; s++)
            res += coins[s];
        return res;
    }

    public int getCoinCountNumber()
    {
        return PlayerPrefs.GetInt(G.count_coin_number, 0);
    }

    public void setCoinCountNumber(int number)
    {
        PlayerPrefs.SetInt(G.count_coin_number, number);
    }

    public void AddCoinNumber(int number)
    {
        setCoinCountNumber(getCoinCountNumber() + number);
    }

    // Lives, at most 5. First gives back one life for every G.every_heart_time minutes since
    // G.heart_time (DateTime ticks as a string), moving the clock on by the time used.
    public int getHeartNumber()
    {
        int hearts = PlayerPrefs.GetInt(G.count_heart_number, max_heart);
        if (hearts >= max_heart)
            return hearts;
        // Minutes converted to DateTime ticks: 60 seconds times TicksPerSecond.
        long every = G.every_heart_time * 60 * TimeSpan.TicksPerSecond;
        long start = getHeartTime();
        // Integer division drops the partial interval, e.g. 2.5 intervals elapsed gives back 2
        // lives.
        int back = (int)((DateTime.Now.Ticks - start) / every);
        if (back > 0)
        {
            hearts = Math.Min(max_heart, hearts + back);
            PlayerPrefs.SetInt(G.count_heart_number, hearts);
            // The clock advances by whole intervals only, so the unused part of the current
            // interval keeps counting toward the next life.
            PlayerPrefs.SetString(G.heart_time, (start + back * every).ToString());
        }
        return hearts;
    }

    public void AddHeartNumber(int number)
    {
        int hearts = getHeartNumber();
        // A life spent at full starts the refill clock.
        if (hearts >= max_heart && hearts + number < max_heart)
            PlayerPrefs.SetString(G.heart_time, DateTime.Now.Ticks.ToString());
        // Clamping keeps lives in 0..5: spending at zero stays at 0, and lives added beyond full
        // are dropped.
        PlayerPrefs.SetInt(G.count_heart_number, Mathf.Clamp(hearts + number, 0, max_heart));
    }

    // Seconds until lives are full, 0 when full.
    public int getSurplusTime()
    {
        int hearts = getHeartNumber();
        if (hearts >= max_heart)
            return 0;
        // getHeartNumber has already moved the clock past every whole interval, so this is under
        // one interval's worth of seconds.
        int passed = (int)((DateTime.Now.Ticks - getHeartTime()) / TimeSpan.TicksPerSecond);
        // E.g. 3 lives, a 30 minute interval and 600 seconds passed gives 2 * 1800 - 600 = 3000
        // seconds.
        return (max_heart - hearts) * G.every_heart_time * 60 - passed;
    }

    long getHeartTime()
    {
        // With no stored time the clock starts now, so the parse below always has a value to read.
        if (!PlayerPrefs.HasKey(G.heart_time))
            PlayerPrefs.SetString(G.heart_time, DateTime.Now.Ticks.ToString());
        return long.Parse(PlayerPrefs.GetString(G.heart_time));
    }

    public int getNumCleanBull()
    {
        // A fresh save starts with 3 of this booster, as it does with the one below.
        return PlayerPrefs.GetInt(G.bull_clean_num, 3);
    }

    public void setCleanBall(int number)
    {
        PlayerPrefs.SetInt(G.bull_clean_num, number);
    }

    public int getNumClourBull()
    {
        return PlayerPrefs.GetInt(G.bull_clour_num, 3);
    }

    public void setClourBall(int number)
    {
        PlayerPrefs.SetInt(G.bull_clour_num, number);
    }

    public int getRainbowNumber()
    {
        return PlayerPrefs.GetInt(G.taskRainbowNumber, 0);
    }

    public void setRainbowNumber()
    {
        // Quest counters go up by exactly one per call and start from 0.
        PlayerPrefs.SetInt(G.taskRainbowNumber, getRainbowNumber() + 1);
        Singleton<PushUserData>.Instance.ShootRainbow();
    }

    public int getCleanNumber()
    {
        return PlayerPrefs.GetInt(G.taskCleanNumber, 0);
    }

    public void setCleanNumber()
    {
        PlayerPrefs.SetInt(G.taskCleanNumber, getCleanNumber() + 1);
        Singleton<PushUserData>.Instance.ShootCleanBall();
    }

    public int getExchangeNumber()
    {
        return PlayerPrefs.GetInt(G.taskExchangeNumber, 0);
    }

    public void setExchangeNumber()
    {
        PlayerPrefs.SetInt(G.taskExchangeNumber, getExchangeNumber() + 1);
        Singleton<PushUserData>.Instance.ClickExchangeButton();
    }

    public int getShootNumber()
    {
        return PlayerPrefs.GetInt(G.taskShootNumber, 0);
    }

    public void setShootNumber()
    {
        PlayerPrefs.SetInt(G.taskShootNumber, getShootNumber() + 1);
        Singleton<PushUserData>.Instance.ShootBubbles();
    }

    public int getBatterNumber()
    {
        return PlayerPrefs.GetInt(G.taskBatterNumber, 0);
    }

    public void setBatterNumber()
    {
        PlayerPrefs.SetInt(G.taskBatterNumber, getBatterNumber() + 1);
        Singleton<PushUserData>.Instance.RewardBubbles();
    }

    public int GetRateLevel()
    {
        // 0 when no level has been recorded for the rate prompt.
        return PlayerPrefs.GetInt(rate_level, 0);
    }

    public void SetRateLevel(int level)
    {
        PlayerPrefs.SetInt(rate_level, level);
    }
}
