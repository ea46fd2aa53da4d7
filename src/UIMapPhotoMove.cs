/*
 * Animates the map marker to the next level and then records that level's results. Start waits 0.2
 * s when Commondata.dogcan_move is set. DogMove then tweens this transform to the next level's
 * button. When the tween ends, complete stores improved stars and coins, decides whether to open
 * the next level's popup, advances Commondata.level_number and refreshes two map buttons.
 */
using DG.Tweening;
using UnityEngine;

public class UIMapPhotoMove : MonoBehaviour
{
    public GameObject planbg;
    public playStarEffect planplay;
    public GameObject noEnoughHeart;
    private int levelTarget;
    public AudioClip dialog_show;
    public UILabel textLevel;
    private Vector3 setVec;
    public AudioClip btn_click;
    void Start()
    {
        if (Commondata.dogcan_move)
        {
            // Invoke finds DogMove by name, so the method name must stay as written.
            Invoke("DogMove", 0.2f);
        }
    }

    private void DogMove()
    {
        Commondata.rate_can_loading = false;
        // Clearing dogcan_move makes the move run once. rate_can_loading is reset here and may be
        // set again in complete.
        Commondata.dogcan_move = false;
        Transform[] moveTransArr = new Transform[2];
        float moveTime = 0;
        // Map buttons are found by GameObject name equal to the level number, so each must be
        // active and named with the plain number.
        if (Commondata.level_number >= G.GameMaxLevel)
        {
            moveTransArr[0] = GameObject.Find(G.GameMaxLevel.ToString()).transform;
            moveTransArr[1] = GameObject.Find(G.GameMaxLevel.ToString()).transform;
            moveTime = 1;
        }
        else
        {
            moveTransArr[0] = GameObject.Find(Commondata.level_number.ToString()).transform;
            moveTransArr[1] = GameObject.Find((Commondata.level_number + 1).ToString()).transform;
            moveTime = 0.8f;
        }
        // Only the second entry sets the target, which is 0.2 units above that button.
        setVec.Set(moveTransArr[1].position.x, moveTransArr[1].position.y + 0.2f, 0);
        // DOKill stops any tween still running on this transform, so two moves never overlap.
        transform.DOKill();
        transform.DOMove(setVec, moveTime).SetEase(Ease.Linear).OnComplete(complete).SetAutoKill();
    }

    private void complete()
    {
        int oldStars = Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number);
        // Rewards are given only for an improvement. Earning 3 stars over a stored 1 passes 3 and
        // 1 to getCanAddCoin, while replaying for 2 stars over a stored 3 adds nothing.
        if (Commondata.current_game_star > oldStars)
        {
            Commondata.current_level_add_coin = Singleton<GameDataManager>.Instance.getCanAddCoin(Commondata.current_game_star, oldStars);
            Singleton<GameDataManager>.Instance.AddCoinNumber(Commondata.current_level_add_coin);
            Singleton<GameDataManager>.Instance.setLevelStar(Commondata.level_number, Commondata.current_game_star);
            Singleton<UserSaveController>.Instance.UpdateUserData(true);
        }
        Singleton<PushUserData>.Instance.Leaderboards();

        if (Commondata.level_number >= G.GameMaxLevel)
        {
            Commondata.isNext = false;
        }

        Ricimi.PlayPopup playPopup = null;
        if (Commondata.isNext)
        {
            // With no hearts left the lives popup opens, and the level still advances below.
            if (Singleton<GameDataManager>.Instance.getHeartNumber() < 1)
            {
                Singleton<GameDataManager>.Instance.SpawnPanel("LivesPopup");
            }
            else
            {
                Commondata.game_is_pause = false;
                int nextLevel = Commondata.level_number + 1;
                levelTarget = Singleton<Levels>.Instance.loadLevelTarget(nextLevel);
                // While rate_is_loading is set, the next-level popup is not opened;
                // rate_can_loading is set instead.
                if (!Commondata.rate_is_loading)
                {
                    //弹出下一关面板
                    playPopup = Singleton<GameDataManager>.Instance.SpawnPanel("PlayGamePopup").GetComponent<Ricimi.PlayPopup>();
                }
                else
                {
                    Commondata.rate_can_loading = true;
                }
            }
        }

        // The increment runs whatever isNext was. InitSet is called after it, so the popup gets
        // the new level: finishing level 5 passes 6.
        Commondata.level_number++;
        if (playPopup != null)
        {
            playPopup.InitSet(Commondata.level_number);
        }
        // At the last level the increment overshoots by one and is pulled back. The two refreshed
        // buttons are then the last level and the one before it.
        if (Commondata.level_number > G.GameMaxLevel)
        {
            Commondata.level_number = G.GameMaxLevel;
        }
        GameObject.Find(Commondata.level_number.ToString()).GetComponent<butttonAnimation>().SetLevelChange();
        GameObject.Find((Commondata.level_number - 1).ToString()).GetComponent<butttonAnimation>().SetLevelChange();
    }
}
